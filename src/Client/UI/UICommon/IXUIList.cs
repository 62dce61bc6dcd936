namespace Client.UI.UICommon
{
    public interface IXUIList : IXUIObject
    {
        // Items are the list's children that carry a list item component, in sibling order.
        int Count { get; }
        IXUIListItem GetItemByIndex(int nIndex);
    }
}
