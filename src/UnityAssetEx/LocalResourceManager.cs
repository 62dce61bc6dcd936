using UnityEngine;

namespace UnityAssetEx.Export
{
    /// <summary>
    /// Loads assets from the game's Resources folder. It sits on the UnityGameEntry object.
    /// </summary>
    public class LocalResourceManager : MonoBehaviour, IResourceManager
    {
        public Object Load(string path)
        {
            return Resources.Load(path);
        }
    }
}
