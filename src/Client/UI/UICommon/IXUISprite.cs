/*
 * Sprite widget contract: set a sprite by name, read size, toggle enabling.
 */
using UnityEngine;

namespace Client.UI.UICommon
{
    public interface IXUISprite : IXUIObject
    {
        void SetSprite(string strSpriteName);
        Vector2 RealSize { get; }
        void SetEnable(bool bEnable);
    }
}
