/*
 * Tests the trial countdown on the main window and how the verifier handles forged, unsigned and
 * wrongly typed license files. The license JSON is built around this PC's real hardware ID, so
 * only the signature and IsBulk fields change the outcome.
 */
using System.Security.Cryptography;
using PlatConverter;
using Xunit;

namespace PlatConverter.Tests;

public class LicenceTests : AppDataTest
{
    [Fact]
    public void FirstStartShowsTheTrialWithThreeDaysLeft()
    {
        using var form = Start();
        // A fresh start records today as the first day, which leaves all three days.
        Assert.Equal("【試用版】残り3日", Get<Label>(form, "lblTrialInfo").Text);
        Assert.Equal("【試用版】PlatConverter", form.Text);
    }

    /// <summary>
    /// Two days ago leaves 3 - 2 = 1 day, while three days ago makes 3 &lt; 3 false, so the trial
    /// has ended.
    /// </summary>
    [Theory]
    [InlineData(2, "【試用版】残り1日")]
    [InlineData(3, "試用期間は終了しました。")]
    public void TrialCountsTheDaysSinceTheRecordedStart(int daysAgo, string label)
    {
        RecordTrialStart(daysAgo);
        using var form = Start();
        Assert.Equal(label, Get<Label>(form, "lblTrialInfo").Text);
    }

    private string LicenceFile(string isBulk, string signature)
    {
        string path = Path.Combine(Temp, "forged.lic");
        // The JSON is assembled by hand so that IsBulk can be either a quoted string or a bare
        // boolean, and the signature can be absent, empty or present.
        File.WriteAllText(path, $"{{\"HardwareId\":\"{HardwareIdProvider.GetHardwareId()}\",\"LicenseType\":\"Business\",\"IssueDate\":\"2026-01-01\","
            + $"\"Expiration\":\"2099-01-01\",\"ValidUntil\":\"2099-01-01\",\"IsBulk\":{isBulk}{signature}}}");
        return path;
    }

    [Fact]
    public void ForgedLicenceIsRefusedAndNothingIsInstalled()
    {
        // 256 random bytes make a well-formed Base64 signature that does not match, so
        // verification is what fails.
        var forged = new byte[256];
        RandomNumberGenerator.Create().GetBytes(forged);
        string path = LicenceFile("\"true\"", $",\"Signature\":\"{Convert.ToBase64String(forged)}\"");
        using var licenseForm = new LicenseForm();
        var shown = CloseDialogs(() => Call(licenseForm, "InstallLicense", path));
        Assert.Equal(new[] { "署名の検証に失敗しました。" }, shown);
        Assert.False(File.Exists(LicensePaths.LicenseFilePath));
        Assert.False(LicenseStateManager.IsLicenseActive());
    }

    [Fact]
    public void VerifierErrorPaths()
    {
        // A missing Signature field and an empty one both raise InvalidDataException.
        Assert.Throws<InvalidDataException>(() => LicenseVerifier.VerifyAndValidateLicenseJson(File.ReadAllText(LicenceFile("\"true\"", ""))));
        Assert.Throws<InvalidDataException>(() => LicenseVerifier.VerifyAndValidateLicenseJson(File.ReadAllText(LicenceFile("\"true\"", ",\"Signature\":\"\""))));
        Assert.Throws<FileNotFoundException>(() => LicenseVerifier.VerifyAndValidateLicenseAndReturnJson(Path.Combine(Temp, "missing.lic")));
    }

    [Theory]
    [InlineData("\"TRUE\"", true)]
    [InlineData("true", false)]
    public void BulkLicenceTypeReadsOnlyTheString(string isBulk, bool expected)
    {
        string json = File.ReadAllText(LicenceFile(isBulk, ""));
        LicenseCacheManager.SaveCachedLicense(json);
        File.WriteAllText(LicensePaths.LicenseFilePath, json);
        Assert.Equal(expected, LicenseVerifier.GetBulkLicenseType());
    }
}
