/*
 * Turns press, release, click and drag messages into calls to one handler per event, and
 * registering again replaces that handler. Press, click and drag reach their handler only while
 * the group is interactive. A release is matched to an earlier accepted press through m_bPressed,
 * so a press that was ignored also silences its release.
 */
using UnityEngine;
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Group widget: reports click, press, drag and the release that ends a press.
    /// </summary>
    public class XUIGroup : XUIObjectBase, IXUIGroup
    {
        private ClickEventHandler m_clickHandler = null;
        private DragEventHandler m_dragHandler = null;
        private PressDownEventHandler m_pressDownHandler = null;
        private DragReleaseEventHandler m_dragReleaseHandler = null;
        /// <summary>
        /// Set by an accepted press and cleared by the release that follows it.
        /// </summary>
        private bool m_bPressed = false;

        public void RegisterClickEventHandler(ClickEventHandler handler)
        {
            m_clickHandler = handler;
        }

        public void RegisterDragEventHandler(DragEventHandler handler)
        {
            m_dragHandler = handler;
        }

        public void RegisterPressDownEventHandler(PressDownEventHandler handler)
        {
            m_pressDownHandler = handler;
        }

        public void RegisterDragReleaseEventHandler(DragReleaseEventHandler handler)
        {
            m_dragReleaseHandler = handler;
        }

        void OnClick()
        {
            if (null != m_clickHandler && IsInteractive())
            {
                m_clickHandler(this);
            }
        }

        void OnPress(bool bPressed)
        {
            if (bPressed)
            {
                if (!IsInteractive())
                {
                    return;
                }
                m_bPressed = true;
                if (null != m_pressDownHandler)
                {
                    m_pressDownHandler(this);
                }
                return;
            }
            // A release ends only a press this group took.
            if (!m_bPressed)
            {
                return;
            }
            // Cleared before the handler runs, so a repeated release without a new press calls
            // nothing. The release skips IsInteractive, so it is delivered even if the group
            // stopped being interactive after the press.
            m_bPressed = false;
            if (null != m_dragReleaseHandler)
            {
                m_dragReleaseHandler(this);
            }
        }

        void OnDrag(Vector2 delta)
        {
            if (null != m_dragHandler && IsInteractive())
            {
                m_dragHandler(this, delta);
            }
        }
    }
}
