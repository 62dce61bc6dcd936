/*
 * Loads the hover ghost prefab once into a static cache, then instantiates a new ghost from it on
 * each call, named "Hover", parented under the map's hexagon root and left inactive until shown.
 */
using UnityEngine;
using UnityAssetEx.Export;

namespace Client.Scene
{
    /// <summary>
    /// Makes hover ghosts from the prefab Scene/HexagonGizmo/Hover; HexagonHoverManager keeps and
    /// reuses them.
    /// </summary>
    static class HexagonHoverPool
    {
        private const string m_strPrefabPath = "Scene/HexagonGizmo/Hover";
        private static Object s_prefabHover = null;

        public static HexagonHoverBehaviour CreateNewHexagonHoverBehaviour()
        {
            if (null == s_prefabHover)
            {
                s_prefabHover = ResourceManager.singleton.Load(m_strPrefabPath);
                // On a failed load the error is logged and null is returned; the cache stays null,
                // so the next call tries loading again.
                if (null == s_prefabHover)
                {
                    XLog.Log.Error(m_strPrefabPath + " is null");
                    return null;
                }
            }

            GameObject gameObjectHover = Object.Instantiate(s_prefabHover) as GameObject;
            gameObjectHover.name = "Hover";
            gameObjectHover.transform.parent = UnityGameEntry.Instance.MapHexagonRoot;
            gameObjectHover.SetActive(false);

            return gameObjectHover.GetComponent<HexagonHoverBehaviour>();
        }
    }
}
