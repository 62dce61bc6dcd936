using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Texture widget; it keeps the resource path of the texture it shows (the art is blank).
    /// </summary>
    public class XUIPicture : XUIObjectBase, IXUIPicture
    {
        private string m_strTexturePath = null;

        public string TexturePath
        {
            get { return m_strTexturePath; }
        }

        public void SetTexture(string strPath)
        {
            m_strTexturePath = strPath;
        }
    }
}
