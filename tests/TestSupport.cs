using System.Reflection;
using System.Text.Json;
using PlatConverter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PlatConverter.Tests;

/// <summary>
/// Each test gets its own application-data folder (Mono reads it from XDG_CONFIG_HOME), so the
/// machine's own stays untouched.
/// </summary>
public abstract class AppDataTest : IDisposable
{
    protected readonly string Temp = Path.Combine(Path.GetTempPath(), "PlatConverterTests-" + Guid.NewGuid().ToString("N"));
    private readonly string? _previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

    protected AppDataTest()
    {
        Directory.CreateDirectory(Temp);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Temp, "appdata"));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previous);
        Directory.Delete(Temp, true);
    }

    protected static T Get<T>(object owner, string field) =>
        (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(owner)!;

    protected static object? Call(object owner, string method, params object[] args) =>
        owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(owner, args);

    /// <summary>Runs the action, closing every form it opens; returns the texts those forms showed.</summary>
    protected static List<string> CloseDialogs(Action action)
    {
        var shown = new List<string>();
        var before = Application.OpenForms.Cast<Form>().ToList();
        using var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Except(before).ToList())
            {
                shown.Add(TextOf(form));
                form.Close();
            }
        };
        timer.Start();
        action();
        return shown;
    }

    // Mono's message box draws its text itself and keeps it in msgbox_text.
    private static string TextOf(Control control) =>
        control.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(control) as string
        ?? control.Text + string.Concat(control.Controls.Cast<Control>().Select(child => "\n" + TextOf(child)));

    /// <summary>Starts the main window as Program does and returns it once loaded.</summary>
    protected static mainForm Start()
    {
        var form = new mainForm();
        form.Show();
        return form;
    }

    protected static void RecordTrialStart(int daysAgo)
    {
        Directory.CreateDirectory(LicensePaths.AppDataFolder);
        var starts = new Dictionary<string, DateTime> { [HardwareIdProvider.GetHardwareId()] = DateTime.Today.AddDays(-daysAgo) };
        File.WriteAllText(Path.Combine(LicensePaths.AppDataFolder, "trial.json"), JsonSerializer.Serialize(starts));
    }
}
