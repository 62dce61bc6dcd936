using System.Collections.Generic;
using System.Security;
using norleTia;
using UnityEngine;

namespace Client.Data
{
    /// <summary>
    /// Texts in the player's language, read from Resources/Text/en.xml and Text/zh.xml
    /// (<c>&lt;text id="1001" value=".."/&gt;</c> or <c>&lt;text key="OK" value=".."/&gt;</c>).
    /// The language is looked up on every call, so texts follow a language switch.
    /// </summary>
    public static class MultiLanguageMgr
    {
        // Loaded tables by resource path; ids are kept as their decimal strings.
        static Dictionary<string, Dictionary<string, string>> s_dicTables = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// The text of key; with arg, the text's {0} is filled with it. An unknown key gives the
        /// key itself.
        /// </summary>
        public static string GetText(string key, object arg = null)
        {
            string strText;
            if (!GetTable().TryGetValue(key, out strText))
            {
                XLog.Log.Error("MultiLanguageMgr: no text for " + key);
                return key;
            }
            return arg == null ? strText : string.Format(strText, arg);
        }

        public static string GetText(int id, object arg = null)
        {
            return GetText(id.ToString(), arg);
        }

        /// <summary>
        /// The table of the current language: Chinese texts for any Chinese, English otherwise.
        /// </summary>
        static Dictionary<string, string> GetTable()
        {
            SystemLanguage language = UserOptions.Singleton.Language;
            string strPath = (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified ||
                language == SystemLanguage.ChineseTraditional) ? "Text/zh" : "Text/en";

            Dictionary<string, string> dicTable;
            if (!s_dicTables.TryGetValue(strPath, out dicTable))
            {
                dicTable = LoadTable(strPath);
                s_dicTables.Add(strPath, dicTable);
            }
            return dicTable;
        }

        static Dictionary<string, string> LoadTable(string strPath)
        {
            Dictionary<string, string> dicTable = new Dictionary<string, string>();
            TextAsset textAsset = Resources.Load(strPath) as TextAsset;
            if (textAsset == null)
            {
                XLog.Log.Error("MultiLanguageMgr: missing " + strPath);
                return dicTable;
            }

            Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
            parser.LoadXml(textAsset.text);
            SecurityElement root = parser.ToXml();
            if (root.Children == null)
            {
                return dicTable;
            }
            foreach (SecurityElement element in root.Children)
            {
                string strKey = element.Attribute("id") ?? element.Attribute("key");
                dicTable[strKey] = element.Attribute("value");
            }
            return dicTable;
        }
    }
}
