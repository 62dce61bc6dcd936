using UnityEngine;
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Atlas sprite widget; it keeps the name of the sprite it shows.
    /// </summary>
    public class XUISprite : XUIObjectBase, IXUISprite
    {
        private string m_strSpriteName = null;

        public string SpriteName
        {
            get { return m_strSpriteName; }
        }

        // The art is blank, so the sprite's own size is the size it is drawn at.
        public Vector2 RealSize
        {
            get { return new Vector2(CachedTransform.localScale.x, CachedTransform.localScale.y); }
        }

        public void SetSprite(string strSpriteName)
        {
            m_strSpriteName = strSpriteName;
        }

        // Turns the sprite's collider on or off, e.g. a touch lock over a dialog.
        public void SetEnable(bool bEnable)
        {
            BoxCollider collider = CachedGameObject.GetComponent<BoxCollider>();
            if (null != collider)
            {
                collider.enabled = bEnable;
            }
        }
    }
}
