/*
 * Keeps a checked flag that each interactive click flips before the single registered handler is
 * called; setting bChecked directly changes the flag without calling the handler.
 */
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Check box widget: a click toggles it and calls the registered handler.
    /// </summary>
    public class XUICheckBox : XUIObjectBase, IXUICheckBox
    {
        private bool m_bChecked = false;
        private CheckBoxOnCheckEventHandler m_checkHandler = null;

        public bool bChecked
        {
            get { return m_bChecked; }
            set { m_bChecked = value; }
        }

        public void RegisterOnCheckEventHandler(CheckBoxOnCheckEventHandler handler)
        {
            m_checkHandler = handler;
        }

        void OnClick()
        {
            if (!IsInteractive())
            {
                return;
            }
            // The flag is flipped before the call, so the handler reads the new state.
            m_bChecked = !m_bChecked;
            if (null != m_checkHandler)
            {
                m_checkHandler(this);
            }
        }
    }
}
