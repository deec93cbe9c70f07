/*
 * Records, for each hardware ID, the first day the trial was checked, and stores these days in
 * trial.json. Both public methods go through GetDaysPassed, which creates the record on first use,
 * so simply asking about the trial starts it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace PlatConverter
{
    /// <summary>
    /// 試用期間：初回起動日をハードウェアIDごとに記録し、その日からの日数で判定する
    /// </summary>
    internal static class TrialManager
    {
        private static string TrialFilePath => Path.Combine(LicensePaths.AppDataFolder, "trial.json");

        public static bool IsTrialAvailable(string hardwareId, int days)
        {
            // With days set to 3, a trial started today gives 0 < 3 and is available, while one
            // started three days ago gives 3 < 3 and has ended.
            return GetDaysPassed(hardwareId) < days;
        }

        public static int GetRemainingTrialDays(string hardwareId, int days)
        {
            // The result is clamped at zero, so an expired trial never reports negative days.
            return Math.Max(0, days - GetDaysPassed(hardwareId));
        }

        private static int GetDaysPassed(string hardwareId)
        {
            var starts = new Dictionary<string, DateTime>();
            try
            {
                starts = JsonSerializer.Deserialize<Dictionary<string, DateTime>>(File.ReadAllText(TrialFilePath)) ?? starts;
            }
            catch
            {
                // 記録がない、または読めない場合は初回起動とする
            }

            if (!starts.TryGetValue(hardwareId, out DateTime start))
            {
                start = DateTime.Today;
                starts[hardwareId] = start;
                Directory.CreateDirectory(LicensePaths.AppDataFolder);
                File.WriteAllText(TrialFilePath, JsonSerializer.Serialize(starts));
            }
            // Both sides are plain dates, so the count goes up at midnight rather than 24 hours
            // after the first start.
            return (DateTime.Today - start.Date).Days;
        }
    }
}
