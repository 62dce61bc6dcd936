using System.Security;
using Client.Data;
using Common;

namespace Game.Data
{
    /// <summary>
    /// The build's distribution settings (Resources/config/platform.xml).
    /// </summary>
    public class PlatformConfig : Singleton<PlatformConfig>
    {
        string m_strOpid = "";

        /// <summary>
        /// The operator (channel) code sent with the analytics events.
        /// </summary>
        public string Opid
        {
            get { return m_strOpid; }
        }

        public void Init()
        {
            SecurityElement root = DataManager.LoadXml("config/platform");
            m_strOpid = root.SearchForChildByTag("Opid").Text;
        }
    }
}
