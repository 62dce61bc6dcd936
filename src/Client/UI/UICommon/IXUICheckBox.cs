namespace Client.UI.UICommon
{
    public interface IXUICheckBox : IXUIObject
    {
        bool bChecked { get; set; }
        // Replaces the handler registered before.
        void RegisterOnCheckEventHandler(CheckBoxOnCheckEventHandler handler);
    }
}
