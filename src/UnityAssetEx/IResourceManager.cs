namespace UnityAssetEx.Export
{
    /// <summary>
    /// A source of assets by path, for ResourceManager.
    /// </summary>
    public interface IResourceManager
    {
        UnityEngine.Object Load(string path);
    }
}
