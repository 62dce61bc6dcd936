namespace Client.UI.UICommon
{
    public interface IXUIListItem : IXUIObject
    {
        // Finds a widget below the item by relative path, or by node name.
        IXUIObject GetUIObject(string strRelPath);
        // Scans the item's children again, e.g. after a child was added.
        void Reload();
    }
}
