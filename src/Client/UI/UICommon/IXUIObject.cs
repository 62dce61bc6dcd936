using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A widget found by path under a dialog root.
    /// </summary>
    public interface IXUIObject
    {
        Transform CachedTransform { get; }
        GameObject CachedGameObject { get; }
        void SetVisible(bool bVisible);
        bool IsVisible();
    }
}
