using UnityEngine;
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Progress bar widget; its value is kept between 0 and 1.
    /// </summary>
    public class XUISlider : XUIObjectBase, IXUISlider
    {
        private float m_fValue = 0f;

        public float Value
        {
            get { return m_fValue; }
            set { m_fValue = Mathf.Clamp01(value); }
        }
    }
}
