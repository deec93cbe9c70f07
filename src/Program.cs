/*
 * Starts the Windows Forms app: applies the project's startup configuration, then runs mainForm
 * until its message loop ends.
 */
using System.Windows.Forms;

namespace PlatConverter;

static class Program
{
    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    [STAThread]
    static void Main()
    {
        // アプリケーションの初期化とメインフォームの実行を行う。HighDPIを有効に高解像度対応を行う。
        ApplicationConfiguration.Initialize();

        Application.Run(new mainForm());
    }
}
