using System.IO;
using Common;
using UnityEngine;

namespace UnityAssetEx.Export
{
    /// <summary>
    /// Loads the game's assets through the resource source given to Init.
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        IResourceManager m_resourceManager = null;

        public void Init(IResourceManager resourceManager)
        {
            m_resourceManager = resourceManager;
        }

        /// <summary>
        /// path is relative to the resources folder, without the extension, e.g.
        /// "Scene/HexagonItem/Item1". Returns null when there is no such asset.
        /// </summary>
        public Object Load(string path)
        {
            return m_resourceManager.Load(path);
        }

        /// <summary>
        /// The file path of relPath (with its extension) in the resources folder, or in the
        /// player's data folder when bPersistent is true.
        /// </summary>
        public static string GetFullPath(string relPath, bool bPersistent)
        {
            string root = bPersistent ? Application.persistentDataPath : UnityEngine.StandIn.Engine.ResourcesPath;
            return Path.Combine(root, relPath);
        }
    }
}
