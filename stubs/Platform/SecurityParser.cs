// Stand-in for Mono.Xml.SecurityParser, the small XML parser inside Unity's Mono runtime.
// On .NET, SecurityElement.FromString does not parse, so this builds the SecurityElement tree
// with System.Xml. As in Mono, attribute values and text are stored escaped, so that
// SecurityElement.Attribute() and Text give back the original strings.
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        private SecurityElement m_root;

        public void LoadXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            m_root = doc.DocumentElement == null ? null : ToElement(doc.DocumentElement);
        }

        public SecurityElement ToXml()
        {
            return m_root;
        }

        private static SecurityElement ToElement(XmlElement node)
        {
            SecurityElement element = new SecurityElement(node.Name);
            foreach (XmlAttribute attr in node.Attributes)
            {
                element.AddAttribute(attr.Name, SecurityElement.Escape(attr.Value));
            }

            // Text and CDATA parts are joined; whitespace between child elements is not text.
            StringBuilder text = null;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    element.AddChild(ToElement((XmlElement)child));
                }
                else if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA)
                {
                    if (text == null)
                    {
                        text = new StringBuilder();
                    }
                    text.Append(child.Value);
                }
            }
            if (text != null)
            {
                element.Text = SecurityElement.Escape(text.ToString());
            }
            return element;
        }
    }
}
