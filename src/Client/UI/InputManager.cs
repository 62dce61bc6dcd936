using UnityEngine;
using Client.UI.UICommon;

namespace Client.UI
{
    /// <summary>
    /// Receives the touches that reach no widget (NGUI's fall-through messages, forwarded by
    /// UnityGameEntry). A touch outside every widget means nothing in this game, so none of them
    /// has an effect.
    /// </summary>
    public class InputManager : global::Common.Singleton<InputManager>
    {
        public void OnPress(bool bPressed)
        {
        }

        public void OnClick()
        {
        }

        // Returns whether the double click was consumed; nothing consumes it.
        public bool OnDoubleClick()
        {
            return false;
        }

        public void OnDrag(Vector2 delta)
        {
        }

        public void OnDrop(XUIObjectBase uiObject)
        {
        }

        public void OnTooltip(bool bShow)
        {
        }

        public void Update()
        {
        }
    }
}
