using System.Collections.Generic;
using System.Security;

namespace Game
{
    /// <summary>
    /// One setting of config/dataconfig.xml.
    /// </summary>
    public class DataConfig
    {
        public string Value;
    }

    /// <summary>
    /// The settings table, by key.
    /// </summary>
    public class DataConfigManager
    {
        static DataConfigManager s_instance = new DataConfigManager();
        Dictionary<string, DataConfig> m_dicData = new Dictionary<string, DataConfig>();

        public static DataConfigManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Rows are &lt;Row Id="key" Value="text"/&gt;.
        /// </summary>
        public void Load(SecurityElement root)
        {
            m_dicData.Clear();
            foreach (SecurityElement row in root.Children)
            {
                DataConfig data = new DataConfig();
                data.Value = row.Attribute("Value");
                m_dicData[row.Attribute("Id")] = data;
            }
        }

        /// <summary>
        /// Returns null for an unknown key.
        /// </summary>
        public DataConfig GetDataById(string id)
        {
            DataConfig data;
            m_dicData.TryGetValue(id, out data);
            return data;
        }
    }
}
