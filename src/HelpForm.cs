/*
 * Shows a fixed, read-only usage text in a dialog with one close button. The constructor builds
 * every control in code, so the whole layout is set here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PlatConverter;

/// <summary>
/// ヘルプダイアログ（使い方）
/// </summary>
public class HelpForm : Form
{
  /// <summary>
  /// Lines end in \r\n because that is the break a multiline WinForms TextBox displays as a new
  /// line. The main-window tests look for the pkda file name in this text.
  /// </summary>
  private const string HelpText =
    "1. 「対象ファイル格納先」の「フォルダ選択」で、変換するXMLファイルのフォルダを選びます。\r\n" +
    "   フォルダには JPOXMLDOC01-appb.xml、JPOXMLDOC01-jpbibl.xml、JPOXMLDOC01-pkda.xml を置きます。\r\n" +
    "2. 「HTMLファイル出力先」の「フォルダ選択」で、出力先のフォルダを選びます。\r\n" +
    "3. 「変換」を押すと、出力先にフォルダ名のフォルダを作り、次のHTMLファイルを出力します。\r\n" +
    "   明細書_フォルダ名.html（appb と jpbibl があるとき）\r\n" +
    "   出願書類_、補正書_ または 応答書類_ ＋フォルダ名.html（jpbibl の書類の種類による）\r\n" +
    "   XML以外のファイルも出力先にコピーします。\r\n" +
    "「一括変換」にチェックすると、選んだフォルダの下にある各フォルダをまとめて変換します。" +
    "（一括変換を許可するライセンスでのみ表示されます）\r\n" +
    "「現在の値を既定値にする」で、パスを次回起動時の既定値として保存します。\r\n" +
    "メニュー → ライセンス認証 で、このPCのハードウェアIDを確認し、ライセンスファイルを選んで認証します。";

  private TextBox helpText;
  private Button closeBtn;

  public HelpForm()
  {
    this.helpText = new TextBox();
    this.closeBtn = new Button();
    this.helpText.Location = new Point(12, 12);
    this.helpText.Multiline = true;
    this.helpText.Name = "helpText";
    this.helpText.ReadOnly = true;
    this.helpText.ScrollBars = ScrollBars.Vertical;
    this.helpText.Size = new Size(560, 220);
    // With TabStop off, focus goes to the close button instead of selecting the help text.
    this.helpText.TabStop = false;
    this.helpText.Text = HelpText;
    // The OK result makes a click close the form, and setting this button as AcceptButton makes
    // Enter do the same.
    this.closeBtn.DialogResult = DialogResult.OK;
    this.closeBtn.Location = new Point(497, 242);
    this.closeBtn.Name = "closeBtn";
    this.closeBtn.Size = new Size(75, 23);
    this.closeBtn.Text = "閉じる";
    this.closeBtn.UseVisualStyleBackColor = true;
    this.AcceptButton = this.closeBtn;
    this.ClientSize = new Size(584, 277);
    this.Controls.Add(this.helpText);
    this.Controls.Add(this.closeBtn);
    this.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 128);
    // A fixed border and no maximize or minimize box stop the user from resizing the hand-placed
    // 584x277 layout.
    this.FormBorderStyle = FormBorderStyle.FixedDialog;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "HelpForm";
    this.StartPosition = FormStartPosition.CenterParent;
    this.Text = "ヘルプ";
  }
}
