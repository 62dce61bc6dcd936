namespace Client.UI.UICommon
{
    /// <summary>
    /// Marks the UI root's tool component, handed to UIManager.Init.
    /// </summary>
    public interface IXUITool
    {
    }
}
