/*
 * Gives indexed access to the list items, counting only direct children that carry an XUIListItem.
 * It recounts on every call, so items that are added, removed or reordered show up at once.
 */
using UnityEngine;
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// List widget: its items are the children carrying an XUIListItem, in sibling order.
    /// </summary>
    public class XUIList : XUIObjectBase, IXUIList
    {
        public int Count
        {
            get
            {
                int nCount = 0;
                for (int i = 0; i < CachedTransform.childCount; ++i)
                {
                    if (null != CachedTransform.GetChild(i).GetComponent<XUIListItem>())
                    {
                        ++nCount;
                    }
                }
                return nCount;
            }
        }

        public IXUIListItem GetItemByIndex(int nIndex)
        {
            int nItem = 0;
            for (int i = 0; i < CachedTransform.childCount; ++i)
            {
                XUIListItem item = CachedTransform.GetChild(i).GetComponent<XUIListItem>();
                if (null == item)
                {
                    continue;
                }
                // nItem counts item children only: with children A (item), B (none), C (item),
                // index 1 returns C. A negative or too large index returns null.
                if (nItem == nIndex)
                {
                    return item;
                }
                ++nItem;
            }
            return null;
        }
    }
}
