using UnityEngine;

namespace Client.UI.UICommon
{
    // Handlers of widget events; the result tells whether the event was handled.
    public delegate bool ButtonClickEventHandler(IXUIButton uiButton);
    public delegate bool ClickEventHandler(IXUIObject uiObject);
    public delegate bool PressDownEventHandler(IXUIObject uiObject);
    public delegate bool DragEventHandler(IXUIObject uiObject, Vector2 delta);
    public delegate bool DragReleaseEventHandler(IXUIObject uiObject);
    public delegate bool CheckBoxOnCheckEventHandler(IXUICheckBox uiCheckBox);
}
