/*
 * Plain data holder for one license: hardware ID, license type, three dates, a bulk flag kept as
 * text, and a Base64 signature.
 */
using System;

namespace PlatConverter
{
    public class LicenseData
    {
        public string HardwareId { get; set; } = "";
        public string LicenseType { get; set; } = "";
        public DateTime IssueDate { get; set; }
        public DateTime Expiration { get; set; }
        public DateTime ValidUntil { get; set; }
        public string IsBulk { get; set; } = "";
        public string Signature { get; set; } = "";
    }
}
