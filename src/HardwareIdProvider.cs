/*
 * Hashes the machine name, processor count and OS bitness, joined by '|', into an ID for this PC
 * that stays the same from run to run.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace PlatConverter
{
    /// <summary>
    /// このPCを識別するID。WMIを使わず、WindowsでもMonoでも得られる値から作る。
    /// </summary>
    internal static class HardwareIdProvider
    {
        public static string GetHardwareId()
        {
            string source = string.Join("|", Environment.MachineName, Environment.ProcessorCount, Environment.Is64BitOperatingSystem);
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                // Keeps 16 of the 32 hash bytes, which gives 32 uppercase hex digits once the
                // dashes are removed.
                return BitConverter.ToString(hash, 0, 16).Replace("-", "");
            }
        }
    }
}
