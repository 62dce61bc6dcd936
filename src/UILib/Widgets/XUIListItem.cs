using System.Collections.Generic;
using UnityEngine;
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// List item widget. It scans the widgets below it once (again on Reload) and finds them by
    /// relative path or, failing that, by node name.
    /// </summary>
    public class XUIListItem : XUIObjectBase, IXUIListItem
    {
        private Dictionary<string, XUIObjectBase> m_dicByPath = null;
        private Dictionary<string, XUIObjectBase> m_dicByName = null;

        public IXUIObject GetUIObject(string strRelPath)
        {
            if (null == m_dicByPath)
            {
                Reload();
            }
            XUIObjectBase uiObject = null;
            if (m_dicByPath.TryGetValue(strRelPath, out uiObject))
            {
                return uiObject;
            }
            if (m_dicByName.TryGetValue(strRelPath, out uiObject))
            {
                return uiObject;
            }
            return null;
        }

        public void Reload()
        {
            m_dicByPath = new Dictionary<string, XUIObjectBase>();
            m_dicByName = new Dictionary<string, XUIObjectBase>();
            Scan(CachedTransform, "");
        }

        private void Scan(Transform trans, string strPrefix)
        {
            for (int i = 0; i < trans.childCount; ++i)
            {
                Transform child = trans.GetChild(i);
                string strPath = strPrefix + child.name;
                XUIObjectBase uiObject = child.GetComponent<XUIObjectBase>();
                if (null != uiObject)
                {
                    m_dicByPath[strPath] = uiObject;
                    // The first node of a name, in scan order, wins.
                    if (!m_dicByName.ContainsKey(child.name))
                    {
                        m_dicByName.Add(child.name, uiObject);
                    }
                }
                Scan(child, strPath + "/");
            }
        }
    }
}
