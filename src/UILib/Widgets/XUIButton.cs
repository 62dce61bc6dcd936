/*
 * Passes a click message on to one registered handler, but only while the button is interactive;
 * registering again replaces the handler.
 */
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Button widget: a click calls the registered handler.
    /// </summary>
    public class XUIButton : XUIObjectBase, IXUIButton
    {
        private ButtonClickEventHandler m_clickHandler = null;

        public void RegisterClickEventHandler(ButtonClickEventHandler handler)
        {
            m_clickHandler = handler;
        }

        void OnClick()
        {
            if (null != m_clickHandler && IsInteractive())
            {
                m_clickHandler(this);
            }
        }
    }
}
