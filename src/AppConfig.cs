/*
 * Keeps the input path, output path and bulk flag as JSON in the app data folder so they carry
 * over to the next start. Load reads them when the program starts and Save writes the current
 * values back.
 */
using System;
using System.IO;
using System.Text.Json;

namespace PlatConverter
{
    /// <summary>
    /// 既定値（入力・出力パスと一括変換）の保存と読み込み
    /// </summary>
    public class AppConfig
    {
        public string InputPath { get; set; } = "";
        public string OutputPath { get; set; } = "";
        public bool isBulk { get; set; }

        /// <summary>
        /// The file name is fixed, so every instance shares one settings file, and each Save
        /// overwrites the whole file.
        /// </summary>
        private static string ConfigFilePath => Path.Combine(LicensePaths.AppDataFolder, "config.json");

        public static AppConfig Load()
        {
            try
            {
                if (File.Exists(ConfigFilePath))
                {
                    // A file that holds the JSON literal null deserializes to null, so the
                    // fallback means Load never returns null.
                    return JsonSerializer.Deserialize<AppConfig>(File.ReadAllText(ConfigFilePath)) ?? new AppConfig();
                }
            }
            catch
            {
                // 読めない設定ファイルは無視して既定値を使う
            }
            return new AppConfig();
        }

        public void Save()
        {
            Directory.CreateDirectory(LicensePaths.AppDataFolder);
            File.WriteAllText(ConfigFilePath, JsonSerializer.Serialize(this));
        }
    }
}
