namespace Client.UI.UICommon
{
    public interface IXUISlider : IXUIObject
    {
        // Fill from 0 to 1.
        float Value { get; set; }
    }
}
