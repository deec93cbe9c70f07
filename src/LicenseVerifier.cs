/*
 * Checks a JSON license file against an RSA public key embedded in the assembly, then against the
 * current PC, its two dates and, for the "Personal" type, its domain and Intune state. The
 * verification path reports each failure by throwing an exception, so true means every check
 * passed. The three getters read the cached license text from LicenseCacheManager, parse only the
 * one field they need, and turn any error into null or false.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Security.Cryptography;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

namespace PlatConverter
{
    internal partial class LicenseVerifier
    {
        /// <summary>
        /// Reads the embedded public key XML. The manifest name must match the project namespace,
        /// folder and file name exactly, or the stream is null and FileNotFoundException is thrown.
        /// The key is reloaded on every verification.
        /// </summary>
        private static string LoadPublicKey()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = "PlatConverter.Resources.publicKey.xml";

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("公開鍵が見つかりません。");
                }
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Returns the file text unchanged so the caller can store exactly what was verified. Most
        /// failures surface as exceptions thrown by VerifyAndValidateLicenseJson, not as a false
        /// result.
        /// </summary>
        public static string VerifyAndValidateLicenseAndReturnJson(string licenseFilePath)
        {
            if (!File.Exists(licenseFilePath))
            {
                throw new FileNotFoundException("ライセンスファイルが見つかりません。");
            }

            string rawText = File.ReadAllText(licenseFilePath);

            if (!VerifyAndValidateLicenseJson(rawText))
            {
                throw new System.Security.SecurityException("ライセンス検証に失敗しました。");
            }

            return rawText;
        }

        /// <summary>
        /// Checks run in a fixed order: signature, hardware ID, ValidUntil, Expiration, then
        /// license type. Malformed JSON makes Parse throw, and a missing field makes GetProperty
        /// throw KeyNotFoundException.
        /// </summary>
        public static bool VerifyAndValidateLicenseJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            JsonElement root = document.RootElement;

            if (!root.TryGetProperty("Signature", out JsonElement signatureElement))
            {
                throw new InvalidDataException("署名が見つかりません。");
            }

            string? signatureBase64 = signatureElement.GetString();
            if (string.IsNullOrEmpty(signatureBase64))
            {
                throw new InvalidDataException("署名が空または無効です。");
            }

            // Throws FormatException when the signature is not valid Base64.
            byte[] signatureBytes = Convert.FromBase64String(signatureBase64);

            // 署名対象のJSONを再構築（署名は除外）
            var rawDataObject = new
            {
                HardwareId = root.GetProperty("HardwareId").GetString(),
                LicenseType = root.GetProperty("LicenseType").GetString(),
                IssueDate = DateTime.ParseExact(root.GetProperty("IssueDate").GetString()!, "yyyy-MM-dd", null).ToString("yyyy-MM-dd"),
                Expiration = DateTime.ParseExact(root.GetProperty("Expiration").GetString()!, "yyyy-MM-dd", null).ToString("yyyy-MM-dd"),
                ValidUntil = DateTime.ParseExact(root.GetProperty("ValidUntil").GetString()!, "yyyy-MM-dd", null).ToString("yyyy-MM-dd"),
                IsBulk = root.GetProperty("IsBulk").GetString()
            };
            // The signed payload is rebuilt from an anonymous object. Serialize writes properties
            // in declaration order with default escaping, so the signer must produce identical
            // text, such as {"HardwareId":"…","LicenseType":"…",…}. A date that is not exactly
            // yyyy-MM-dd makes ParseExact throw before verification.
            string rawData = JsonSerializer.Serialize(rawDataObject);
            // The signature covers these exact UTF-8 bytes, so one reordered field or an extra
            // space makes verification fail.
            byte[] rawDataBytes = Encoding.UTF8.GetBytes(rawData);

            using RSA rsa = RSA.Create();
            // FromXmlString expects an RSAKeyValue document, and the public modulus and exponent
            // are enough for VerifyData.
            rsa.FromXmlString(LoadPublicKey());

            // SHA-256 with PKCS#1 v1.5 padding must match the settings used when signing.
            if (!rsa.VerifyData(rawDataBytes, signatureBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
            {
                throw new System.Security.SecurityException("署名の検証に失敗しました。");
            }

            // The != comparison is ordinal and case-sensitive, so IDs differing only in letter
            // case are rejected.
            string? hardwareId = root.GetProperty("HardwareId").GetString();
            string? currentHardwareId = HardwareIdProvider.GetHardwareId();
            if (hardwareId != currentHardwareId)
            {
                throw new System.Security.SecurityException("このライセンスは現在のPCでは使用できません。");
            }

            // ParseExact gives midnight at the start of the stated day, and DateTime.Now is local
            // time. A ValidUntil of day D therefore already fails at 00:00:01 on day D. Because
            // ValidUntil is checked first, the registration-deadline message wins when both dates
            // are past.
            DateTime validUntil = DateTime.ParseExact(root.GetProperty("ValidUntil").GetString() ?? throw new InvalidDataException("ValidUntilがnullです。"), "yyyy-MM-dd", null);
            if (DateTime.Now > validUntil)
            {
                throw new System.Security.SecurityException("登録期限が切れています。");
            }

            DateTime expiration = DateTime.ParseExact(root.GetProperty("Expiration").GetString() ?? throw new InvalidDataException("Expirationがnullです。"), "yyyy-MM-dd", null);
            if (DateTime.Now > expiration)
            {
                throw new System.Security.SecurityException("ライセンスの有効期限が切れています。");
            }

            // LicenseType was already part of the signed payload, so an empty value can only pass
            // the signature check if it was signed that way.
            string? licenseType = root.GetProperty("LicenseType").GetString();
            if(string.IsNullOrEmpty(licenseType))
            {
                throw new InvalidDataException("ライセンスタイプがが空または無効です。");
            }
            // Only the exact string "Personal" triggers the environment checks. Because of ||, the
            // Intune certificate scan runs only when the PC is not domain-joined.
            if (licenseType == "Personal")
            {
                if (IsDomainJoined() || IsIntuneCertificateInstalled())
                {
                    throw new System.Security.SecurityException("個人向けライセンスはドメイン参加PC・組織管理下のPCでは使用できません。");
                }
            }

            return true;
        }

        /// <summary>
        /// The license file's existence acts as a gate, but the content comes from
        /// LoadCachedLicense. DateTime.TryParse is culture-sensitive and accepts more formats than
        /// the ParseExact used during verification. Any exception yields null.
        /// </summary>
        public static DateTime? GetLicenseExpiration()
        {
            try
            {
                string licensePath = LicensePaths.LicenseFilePath;

                if (!File.Exists(licensePath))
                {
                    return null;
                }
                string rawText = LicenseCacheManager.LoadCachedLicense();
                using JsonDocument document = JsonDocument.Parse(rawText);
                JsonElement root = document.RootElement;

                if (root.TryGetProperty("Expiration", out JsonElement expirationElement))
                {
                    string? rawDate = expirationElement.GetString();
                    if (DateTime.TryParse(rawDate, out DateTime expirationDate))
                    {
                        return expirationDate;
                    }
                }
            }
            catch
            {
                // ファイルが壊れていた場合などは無視（nullを返す）
            }

            return null;
        }

        /// <summary>
        /// Mirrors GetLicenseExpiration for the ValidUntil field, returning null when the file is
        /// missing, the field is absent or unparsable, or anything throws.
        /// </summary>
        public static DateTime? GetValidUntil()
        {
            try
            {
                string licensePath = LicensePaths.LicenseFilePath;

                if (!File.Exists(licensePath))
                {
                    return null;
                }

                string json = LicenseCacheManager.LoadCachedLicense();
                using JsonDocument document = JsonDocument.Parse(json);
                JsonElement root = document.RootElement;

                if (root.TryGetProperty("ValidUntil", out JsonElement validUntilElement))
                {
                    string? rawDate = validUntilElement.GetString();
                    if (DateTime.TryParse(rawDate, out DateTime validUntilDate))
                    {
                        return validUntilDate;
                    }
                }
            }
            catch
            {
                // 不正なファイルなどは無視
            }

            return null;
        }

        /// <summary>
        /// IsBulk is stored as a string. bool.TryParse accepts "true" or "False" in any case, and
        /// any other text returns false. If IsBulk were a JSON boolean, GetString would throw
        /// InvalidOperationException, which the empty catch turns into false.
        /// </summary>
        public static bool GetBulkLicenseType()
        {
            try
            {
                string licensePath = LicensePaths.LicenseFilePath;

                if (!File.Exists(licensePath))
                {
                    return false;
                }
                string json = LicenseCacheManager.LoadCachedLicense();
                using JsonDocument document = JsonDocument.Parse(json);
                if (document.RootElement.TryGetProperty("IsBulk", out JsonElement bulk))
                {
                    if (bool.TryParse(bulk.GetString(), out bool isBulkLicense))
                    {
                        // IsBulkプロパティがtrueの場合、台数制限解除済みライセンスとする
                        return isBulkLicense;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Intuneから発行された証明書が端末にインストールされているか
        /// </summary>
        private static bool IsIntuneCertificateInstalled()
        {
            // Scans the local machine's personal certificate store. A case-sensitive substring
            // "Intune" in either the issuer or the subject of any certificate counts as a match.
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);

            foreach (X509Certificate2 cert in store.Certificates)
            {
                if (cert.Issuer.Contains("Intune") || cert.Subject.Contains("Intune"))
                {
                    return true; // Intuneの証明書が見つかった
                }
            }

            return false; // Intuneの証明書が見つからなかった
        }

        /// <summary>
        /// ドメインに参加しているPCか（WMI の Win32_ComputerSystem.PartOfDomain）
        /// </summary>
        private static bool IsDomainJoined()
        {
            // Returns PartOfDomain from the first WMI result, or false when the query yields none.
            // The cast throws if the value is null.
            using (var searcher = new ManagementObjectSearcher("SELECT PartOfDomain FROM Win32_ComputerSystem"))
            {
                foreach (ManagementBaseObject computer in searcher.Get())
                {
                    return (bool)computer["PartOfDomain"];
                }
            }
            return false;
        }

        /// <summary>
        /// Intuneでデバイスが登録されているのか判定
        /// </summary>
        /// <returns>MDMに登録されていればtrue</returns>
        private static bool IsDeviceEnrolledToMDM()
        {
            // Any subkey at all under Enrollments counts as MDM enrollment. A missing key or any
            // exception while opening it gives false.
            try
            {
                RegistryKey? enrollments = Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Microsoft\Enrollments");

                if (enrollments != null)
                {
                    var subKeys = enrollments.GetSubKeyNames();
                    if (subKeys.Length > 0)
                    {
                        // MDM登録がされている
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

    }
}
