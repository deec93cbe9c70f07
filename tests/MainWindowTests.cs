/*
 * Drives the main window through its controls and menu items, and calls its private
 * ProcessSubFolder directly. The stylesheets used here only print their view name and parameters,
 * so each output file shows which view and parameter values were chosen. CloseDialogs gathers the
 * text of each dialog that appears so the tests can check messages.
 */
using PlatConverter;
using Xunit;

namespace PlatConverter.Tests;

public class MainWindowTests : AppDataTest
{
    [Fact]
    public void StartFillsTheBoxesFromTheSavedSettings()
    {
        // The settings are saved before Start, so the form reads these values when it loads.
        new AppConfig { InputPath = "/in", OutputPath = "/out" }.Save();
        using var form = Start();
        Assert.Equal("/in", Get<TextBox>(form, "inputPath").Text);
        Assert.Equal("/out", Get<TextBox>(form, "outputPath").Text);
    }

    [Fact]
    public void SetDefaultSavesTheBoxesAndNoBulkWhileItIsHidden()
    {
        using var form = Start();
        Get<TextBox>(form, "inputPath").Text = "/a";
        Get<TextBox>(form, "outputPath").Text = "/b";
        // The bulk box is checked, but it is hidden without a bulk license, so the saved isBulk
        // stays false.
        Get<CheckBox>(form, "isBulkChk").Checked = true;
        var shown = CloseDialogs(Get<Button>(form, "setDefaultBtn").PerformClick);
        AppConfig saved = AppConfig.Load();
        Assert.Equal(("/a", "/b", false), (saved.InputPath, saved.OutputPath, saved.isBulk));
        Assert.Contains("既定のパスを保存しました。次回起動時に適用されます。", shown);
    }

    [Fact]
    public void VersionDialogShowsTheAssemblyVersion()
    {
        using var form = Start();
        var shown = CloseDialogs(Get<ToolStripMenuItem>(form, "VersionMenuItem").PerformClick);
        Assert.Contains(typeof(mainForm).Assembly.GetName().Version.ToString(), Assert.Single(shown));
    }

    [Fact]
    public void HelpDialogHoldsTheUsageText()
    {
        using var form = Start();
        var shown = CloseDialogs(Get<ToolStripMenuItem>(form, "HelpMenuItem").PerformClick);
        Assert.Contains("JPOXMLDOC01-pkda.xml", Assert.Single(shown));
    }

    [Fact]
    public void ConvertAnswersWithTheHiddenKeysError()
    {
        using var form = Start();
        // Converting with nothing set up ends in a single error dialog and leaves the window open.
        var shown = CloseDialogs(Get<Button>(form, "executeBtn").PerformClick);
        Assert.StartsWith("エラーが発生しました: ", Assert.Single(shown));
        Assert.True(form.Visible);
    }

    // The stylesheets stay hidden: these echo their view and parameters only.
    private string[] Stylesheets() => new[] { "appb", "jpbibl", "amnd", "rspn" }.Select(view =>
    {
        // Each view gets its own .xsl file, whose template ignores the input and prints
        // view|kind-of-law|sequence-list|sequence-file.
        string path = Path.Combine(Temp, view + ".xsl");
        File.WriteAllText(path, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
            + "<xsl:param name='kind-of-law'/><xsl:param name='sequence-list'/><xsl:param name='sequence-file'/>"
            + $"<xsl:template match='/'><p>{view}|<xsl:value-of select='$kind-of-law'/>|<xsl:value-of select='$sequence-list'/>|<xsl:value-of select='$sequence-file'/></p></xsl:template>"
            + "</xsl:stylesheet>");
        return path;
    }).ToArray();

    private string Folder(string name, params (string file, string text)[] files)
    {
        string folder = Path.Combine(Temp, "in", name);
        Directory.CreateDirectory(folder);
        foreach (var (file, text) in files)
        {
            File.WriteAllText(Path.Combine(folder, file), text);
        }
        return folder;
    }

    /// <summary>
    /// This minimal jpbibl carries only a patent kind-of-law and a document code, and the tests
    /// show both reaching the output.
    /// </summary>
    private static string Jpbibl(string code) =>
        $"<?xml version='1.0' encoding='Shift_JIS'?><jp:doc xmlns:jp='http://www.jpo.go.jp'><application-body jp:kind-of-law='patent'/><jp:document-code>{code}</jp:document-code></jp:doc>";

    private string[] ConvertSubFolder(string folder)
    {
        string output = Path.Combine(Temp, "out");
        Directory.CreateDirectory(output);
        using var form = new mainForm();
        // The arguments are the input folder, the output root, then the four stylesheets in the
        // order appb, jpbibl, amnd, rspn.
        object[] args = new object[] { folder, output }.Concat(Stylesheets()).ToArray();
        Assert.Empty(CloseDialogs(() => Call(form, "ProcessSubFolder", args)));
        // Returns the sorted file names in output/<folder name>, or an empty array when that
        // folder was never created.
        return Directory.Exists(Path.Combine(output, Path.GetFileName(folder)))
            ? Directory.GetFiles(Path.Combine(output, Path.GetFileName(folder))).Select(Path.GetFileName).OrderBy(f => f).ToArray()!
            : Array.Empty<string>();
    }

    /// <summary>
    /// The document code picks both the name prefix and the view: A159 gives 応答書類 with rspn, A1523
    /// gives 補正書 with amnd, and A163 gives 出願書類 with jpbibl.
    /// </summary>
    [Theory]
    [InlineData("A159", "応答書類_f.html", "rspn")]
    [InlineData("A1523", "補正書_f.html", "amnd")]
    [InlineData("A163", "出願書類_f.html", "jpbibl")]
    public void DocumentCodePicksTheOutputNameAndView(string code, string html, string view)
    {
        string folder = Folder("f", ("JPOXMLDOC01-jpbibl.xml", Jpbibl(code)), ("JPOXMLDOC01-pkda.xml", "<pkda/>"));
        Assert.Equal(new[] { html }, ConvertSubFolder(folder));
        // Without appb no specification is written, and pkda without a sequence-list element
        // yields "no" and "none".
        Assert.Equal($"<p>{view}|patent|no|none</p>", File.ReadAllText(Path.Combine(Temp, "out", "f", html)));
    }

    [Fact]
    public void SpecificationGetsTheParametersAndOtherFilesAreCopied()
    {
        string folder = Folder("f",
            ("JPOXMLDOC01-appb.xml", "<?xml version='1.0' encoding='Shift_JIS'?><appb/>"),
            ("JPOXMLDOC01-jpbibl.xml", Jpbibl("A163")),
            ("JPOXMLDOC01-pkda.xml", "<?xml version='1.0' encoding='Shift_JIS'?><pkda><sequence-list file='seq.txt'/></pkda>"),
            ("figure.jpg", "image"),
            ("other.XML", "<x/>"));
        // other.XML is not copied despite its uppercase extension, so the XML check ignores case,
        // while figure.jpg is copied.
        Assert.Equal(new[] { "figure.jpg", "出願書類_f.html", "明細書_f.html" }, ConvertSubFolder(folder));
        // The sequence-list element in pkda turns the parameters into "yes" and the value of its
        // file attribute.
        Assert.Equal("<p>appb|patent|yes|seq.txt</p>", File.ReadAllText(Path.Combine(Temp, "out", "f", "明細書_f.html")));
    }

    [Fact]
    public void SubFolderWithNeitherInputFileIsSkipped()
    {
        string folder = Folder("f", ("JPOXMLDOC01-pkda.xml", "<pkda/>"), ("figure.jpg", "image"));
        // With neither appb nor jpbibl present, no output folder is made and even figure.jpg is
        // not copied.
        Assert.Empty(ConvertSubFolder(folder));
        Assert.False(Directory.Exists(Path.Combine(Temp, "out", "f")));
    }
}
