using UnityEngine;
using Client.UI.UICommon;

namespace UILib
{
    /// <summary>
    /// Component of the UI root, handed to UIManager.Init.
    /// </summary>
    public class XUITool : MonoBehaviour, IXUITool
    {
    }
}
