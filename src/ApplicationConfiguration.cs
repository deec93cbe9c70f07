using System.Windows.Forms;

namespace PlatConverter;

/// <summary>
/// net48 has no generated ApplicationConfiguration, so the usual start calls are made here.
/// </summary>
internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
