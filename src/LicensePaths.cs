using System;
using System.IO;

namespace PlatConverter
{
    /// <summary>
    /// The program's files are kept in the user's application-data folder under PlatConverter.
    /// </summary>
    internal static class LicensePaths
    {
        public static string AppDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PlatConverter");

        public static string LicenseFilePath => Path.Combine(AppDataFolder, "license.lic");
    }
}
