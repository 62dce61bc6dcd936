/*
 * Widget group interface through which a caller subscribes to click, drag, press-down and
 * drag-release events, each kind with its own handler.
 */
namespace Client.UI.UICommon
{
    public interface IXUIGroup : IXUIObject
    {
        // Each registration replaces the handler registered before.
        void RegisterClickEventHandler(ClickEventHandler handler);
        void RegisterDragEventHandler(DragEventHandler handler);
        void RegisterPressDownEventHandler(PressDownEventHandler handler);
        void RegisterDragReleaseEventHandler(DragReleaseEventHandler handler);
    }
}
