using System.Security;
using Common;
using Game;
using Mono.Xml;
using UnityEngine;

namespace Client.Data
{
    /// <summary>
    /// Loads the data tables from Resources/config.
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        public void Init()
        {
            DataConfigManager.Instance.Load(LoadXml("config/dataconfig"));
            DataItemManager.Instance.Load(LoadXml("config/dataitem"));
            DataSteplimitlevelManager.Instance.Load(LoadXml("config/datasteplimitlevel"));
        }

        /// <summary>
        /// Parses the XML text asset at path (under Resources, without the extension).
        /// </summary>
        public static SecurityElement LoadXml(string path)
        {
            TextAsset textAsset = Resources.Load(path) as TextAsset;
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(textAsset.text);
            return parser.ToXml();
        }
    }
}
