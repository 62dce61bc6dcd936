using UnityEngine;
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Text widget. The text is kept verbatim, colour codes like [FFDC66]..[-] included.
    /// </summary>
    public class XUILabel : XUIObjectBase, IXUILabel
    {
        private string m_strText = "";
        private Color m_color = Color.white;

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public void SetText(string strText)
        {
            m_strText = strText;
        }

        public string GetText()
        {
            return m_strText;
        }
    }
}
