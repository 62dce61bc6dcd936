using System.Collections.Generic;
using System.Security;

namespace Game
{
    /// <summary>
    /// A tool item of config/dataitem.xml.
    /// </summary>
    public class DataItem
    {
        public int Id;
        public int Gold;//标价
    }

    /// <summary>
    /// The tool items: 101 change colour, 102 clear one, 103 switch.
    /// </summary>
    public class DataItemManager
    {
        static DataItemManager s_instance = new DataItemManager();
        List<DataItem> m_listData = new List<DataItem>();
        Dictionary<int, DataItem> m_dicData = new Dictionary<int, DataItem>();

        public static DataItemManager Instance
        {
            get { return s_instance; }
        }

        public List<DataItem> DataList
        {
            get { return m_listData; }
        }

        /// <summary>
        /// Rows are &lt;Row Id="101" Gold="50"/&gt;.
        /// </summary>
        public void Load(SecurityElement root)
        {
            m_listData.Clear();
            m_dicData.Clear();
            foreach (SecurityElement row in root.Children)
            {
                DataItem data = new DataItem();
                data.Id = int.Parse(row.Attribute("Id"));
                data.Gold = int.Parse(row.Attribute("Gold"));
                m_listData.Add(data);
                m_dicData.Add(data.Id, data);
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public DataItem GetDataById(int id)
        {
            DataItem data;
            m_dicData.TryGetValue(id, out data);
            return data;
        }
    }
}
