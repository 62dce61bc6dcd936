using System.IO;

namespace UnityAssetEx.Export
{
    /// <summary>
    /// Opens data files given by full path.
    /// </summary>
    public static class CustomFileReader
    {
        public static Stream OpenFile(string path)
        {
            return File.OpenRead(path);
        }
    }
}
