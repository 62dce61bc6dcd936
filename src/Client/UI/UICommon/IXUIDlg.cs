namespace Client.UI.UICommon
{
    /// <summary>
    /// What UIManager needs of a loaded dialog to order and update it.
    /// </summary>
    internal interface IXUIDlg
    {
        int layer { get; }
        bool IsVisible();
        void Update();
    }
}
