/*
 * Shows this PC's hardware ID and the dates of the installed license, and installs a license file
 * the user chooses. Installing first runs verification, then saves the returned JSON to the cache,
 * copies the file into place and refreshes the dates. Any exception stops the chain and shows only
 * its message.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PlatConverter;

/// <summary>
/// ライセンス認証ダイアログ：このPCのハードウェアIDを示し、ライセンスファイルを検証してインストールする
/// </summary>
public class LicenseForm : Form
{
  private Label label1;
  private TextBox hardwareIdText;
  private Label lblLicenseDates;
  private Button selectLicenseBtn;
  private Button closeBtn;

  public LicenseForm()
  {
    this.label1 = new Label();
    this.hardwareIdText = new TextBox();
    this.lblLicenseDates = new Label();
    this.selectLicenseBtn = new Button();
    this.closeBtn = new Button();
    this.label1.AutoSize = true;
    this.label1.Location = new Point(20, 20);
    this.label1.Name = "label1";
    this.label1.Text = "このPCのハードウェアID";
    this.hardwareIdText.Location = new Point(20, 44);
    this.hardwareIdText.Name = "hardwareIdText";
    // The box is read-only but still a TextBox, so the user can select and copy the ID.
    this.hardwareIdText.ReadOnly = true;
    this.hardwareIdText.Size = new Size(400, 23);
    // The ID is computed once, when the dialog is built.
    this.hardwareIdText.Text = HardwareIdProvider.GetHardwareId();
    this.lblLicenseDates.AutoSize = true;
    this.lblLicenseDates.Location = new Point(20, 84);
    this.lblLicenseDates.Name = "lblLicenseDates";
    this.selectLicenseBtn.Location = new Point(20, 120);
    this.selectLicenseBtn.Name = "selectLicenseBtn";
    this.selectLicenseBtn.Size = new Size(200, 23);
    this.selectLicenseBtn.Text = "ライセンスファイルを選択";
    this.selectLicenseBtn.UseVisualStyleBackColor = true;
    this.selectLicenseBtn.Click += new EventHandler(this.selectLicenseBtn_Click);
    // The Cancel result together with CancelButton lets both the button and Escape close the
    // dialog without running anything.
    this.closeBtn.DialogResult = DialogResult.Cancel;
    this.closeBtn.Location = new Point(345, 120);
    this.closeBtn.Name = "closeBtn";
    this.closeBtn.Size = new Size(75, 23);
    this.closeBtn.Text = "閉じる";
    this.closeBtn.UseVisualStyleBackColor = true;
    this.CancelButton = this.closeBtn;
    this.ClientSize = new Size(440, 165);
    this.Controls.Add(this.label1);
    this.Controls.Add(this.hardwareIdText);
    this.Controls.Add(this.lblLicenseDates);
    this.Controls.Add(this.selectLicenseBtn);
    this.Controls.Add(this.closeBtn);
    this.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 128);
    this.FormBorderStyle = FormBorderStyle.FixedDialog;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "LicenseForm";
    this.StartPosition = FormStartPosition.CenterParent;
    this.Text = "ライセンス認証";
    // This runs last, after the label exists, so the dates appear as soon as the dialog opens.
    ShowLicenseDates();
  }

  // インストール済みライセンスの有効期限・登録期限を表示
  private void ShowLicenseDates()
  {
    DateTime? expiration = LicenseVerifier.GetLicenseExpiration();
    DateTime? validUntil = LicenseVerifier.GetValidUntil();
    // A null DateTime? formats as an empty string, so if only one date is present the other slot
    // is left blank and nothing throws.
    this.lblLicenseDates.Text = expiration.HasValue || validUntil.HasValue
      ? $"有効期限: {expiration:yyyy/MM/dd}　登録期限: {validUntil:yyyy/MM/dd}"
      : "ライセンスはインストールされていません。";
  }

  // ライセンスファイル選択ボタン
  private void selectLicenseBtn_Click(object sender, EventArgs e)
  {
    using (var dialog = new OpenFileDialog())
    {
      dialog.Title = "ライセンスファイルを選択してください";
      // Cancelling the file dialog installs nothing.
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        InstallLicense(dialog.FileName);
      }
    }
  }

  // ライセンスファイルを検証し、通ったものだけをインストールする
  private void InstallLicense(string licenseFilePath)
  {
    try
    {
      // Any verification failure throws here, so neither the cache nor the installed license file
      // changes. The forged-license test depends on this.
      string json = LicenseVerifier.VerifyAndValidateLicenseAndReturnJson(licenseFilePath);
      // キャッシュの保存で保存先フォルダも作られる
      LicenseCacheManager.SaveCachedLicense(json);
      // Overwrite is true, so a new license replaces the one already installed.
      File.Copy(licenseFilePath, LicensePaths.LicenseFilePath, true);
      ShowLicenseDates();
      MessageBox.Show("ライセンスを認証しました。次回起動時から適用されます。");
    }
    catch (Exception ex)
    {
      // Only the message text is shown, so a failed check appears as a single dialog, such as the
      // signature error the tests expect.
      MessageBox.Show(ex.Message);
    }
  }
}
