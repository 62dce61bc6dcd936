namespace Client.UI.UICommon
{
    public interface IXUIButton : IXUIObject
    {
        // Replaces the handler registered before.
        void RegisterClickEventHandler(ButtonClickEventHandler handler);
    }
}
