/*
 * Stores a copy of the verified license JSON in the app data folder and reads it back on request.
 */
using System.IO;

namespace PlatConverter
{
    /// <summary>
    /// 認証時に保存したライセンスJSONのキャッシュ
    /// </summary>
    internal static class LicenseCacheManager
    {
        private static string CacheFilePath => Path.Combine(LicensePaths.AppDataFolder, "license_cache.json");

        public static void SaveCachedLicense(string json)
        {
            Directory.CreateDirectory(LicensePaths.AppDataFolder);
            File.WriteAllText(CacheFilePath, json);
        }

        public static string LoadCachedLicense()
        {
            // This throws when nothing has been saved yet, so callers must handle a missing file.
            return File.ReadAllText(CacheFilePath);
        }
    }
}
