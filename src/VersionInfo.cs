/*
 * Shows the name and version of the assembly that contains this form, read from its metadata when
 * the form is built. The label text therefore always matches the running program.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PlatConverter;

/// <summary>
/// バージョン情報ダイアログ
/// </summary>
public class VersionInfo : Form
{
  private Label lblProductName;
  private Label lblVersion;
  private Button okBtn;

  public VersionInfo()
  {
    AssemblyName assemblyName = typeof(VersionInfo).Assembly.GetName();
    this.lblProductName = new Label();
    this.lblVersion = new Label();
    this.okBtn = new Button();
    this.lblProductName.AutoSize = true;
    this.lblProductName.Location = new Point(24, 20);
    this.lblProductName.Name = "lblProductName";
    this.lblProductName.Text = assemblyName.Name;
    this.lblVersion.AutoSize = true;
    this.lblVersion.Location = new Point(24, 48);
    this.lblVersion.Name = "lblVersion";
    // Version.ToString gives all four parts, and the version test searches the dialog for exactly
    // that string.
    this.lblVersion.Text = "バージョン " + assemblyName.Version;
    this.okBtn.DialogResult = DialogResult.OK;
    // At x 177 the 75-wide button ends at 252, which leaves 18 pixels to the right edge of the
    // 270-wide client area. AcceptButton lets Enter close the dialog as well.
    this.okBtn.Location = new Point(177, 82);
    this.okBtn.Name = "okBtn";
    this.okBtn.Size = new Size(75, 23);
    this.okBtn.Text = "OK";
    this.okBtn.UseVisualStyleBackColor = true;
    this.AcceptButton = this.okBtn;
    this.ClientSize = new Size(270, 120);
    this.Controls.Add(this.lblProductName);
    this.Controls.Add(this.lblVersion);
    this.Controls.Add(this.okBtn);
    this.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 128);
    this.FormBorderStyle = FormBorderStyle.FixedDialog;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "VersionInfo";
    this.StartPosition = FormStartPosition.CenterParent;
    this.Text = "バージョン情報";
  }
}
