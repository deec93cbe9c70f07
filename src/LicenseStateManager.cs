/*
 * Reports whether the installed license passes verification and how many days remain until it
 * expires.
 */
using System;
using System.IO;

namespace PlatConverter
{
    internal static class LicenseStateManager
    {
        /// <summary>
        /// インストール済みライセンスファイルが検証を通ったときだけtrue
        /// </summary>
        public static bool IsLicenseActive()
        {
            try
            {
                return LicenseVerifier.VerifyAndValidateLicenseJson(File.ReadAllText(LicensePaths.LicenseFilePath));
            }
            catch
            {
                // A missing or unreadable file, or a verifier exception, counts as inactive rather
                // than as an error.
                return false;
            }
        }

        public static int GetRemainingLicenseDays()
        {
            DateTime? expiration = LicenseVerifier.GetLicenseExpiration();
            // Only dates are compared: an expiration three days after today gives 3, a past
            // expiration gives a negative number, and no license gives 0.
            return expiration.HasValue ? (expiration.Value.Date - DateTime.Today).Days : 0;
        }
    }
}
