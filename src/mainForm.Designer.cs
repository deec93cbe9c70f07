using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PlatConverter;

public partial class mainForm : Form
{
  private IContainer components;
  private TextBox inputPath;
  private TextBox outputPath;
  private Button selectInputBtn;
  private Button selectOutputBtn;
  private CheckBox isBulkChk;
  private Button executeBtn;
  private Button cancelBtn;
  private Label label1;
  private Label label2;
  private Button setDefaultBtn;
  private MenuStrip menuStrip;
  private ToolStripMenuItem ToolStripMenuItem;
  private Label lblTrialInfo;
  private ToolStripMenuItem LicenseTool;
  private ToolStripMenuItem HelpTool;
  private ToolStripMenuItem HelpMenuItem;
  private ToolStripMenuItem VersionMenuItem;

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    var resources = new ComponentResourceManager(typeof (mainForm));
    this.inputPath = new TextBox();
    this.outputPath = new TextBox();
    this.selectInputBtn = new Button();
    this.selectOutputBtn = new Button();
    this.isBulkChk = new CheckBox();
    this.executeBtn = new Button();
    this.cancelBtn = new Button();
    this.label1 = new Label();
    this.label2 = new Label();
    this.setDefaultBtn = new Button();
    this.menuStrip = new MenuStrip();
    this.ToolStripMenuItem = new ToolStripMenuItem();
    this.LicenseTool = new ToolStripMenuItem();
    this.HelpTool = new ToolStripMenuItem();
    this.HelpMenuItem = new ToolStripMenuItem();
    this.VersionMenuItem = new ToolStripMenuItem();
    this.lblTrialInfo = new Label();
    this.menuStrip.SuspendLayout();
    this.SuspendLayout();
    this.inputPath.Location = new Point(157, 85);
    this.inputPath.Name = "inputPath";
    this.inputPath.Size = new Size(423, 23);
    this.inputPath.TabIndex = 1;
    this.outputPath.Location = new Point(157, 129);
    this.outputPath.Name = "outputPath";
    this.outputPath.Size = new Size(423, 23);
    this.outputPath.TabIndex = 2;
    this.selectInputBtn.ForeColor = Color.Black;
    this.selectInputBtn.Location = new Point(586, 84);
    this.selectInputBtn.Name = "selectInputBtn";
    this.selectInputBtn.Size = new Size(75, 23);
    this.selectInputBtn.TabIndex = 3;
    this.selectInputBtn.Text = "フォルダ選択";
    this.selectInputBtn.UseVisualStyleBackColor = true;
    this.selectInputBtn.Click += new EventHandler(this.selectInputBtn_Click);
    this.selectOutputBtn.ForeColor = Color.Black;
    this.selectOutputBtn.Location = new Point(586, 129);
    this.selectOutputBtn.Name = "selectOutputBtn";
    this.selectOutputBtn.Size = new Size(75, 23);
    this.selectOutputBtn.TabIndex = 4;
    this.selectOutputBtn.Text = "フォルダ選択";
    this.selectOutputBtn.UseVisualStyleBackColor = true;
    this.selectOutputBtn.Click += new EventHandler(this.selectOutputBtn_Click);
    this.isBulkChk.AutoSize = true;
    this.isBulkChk.Location = new Point(77, 181);
    this.isBulkChk.Name = "isBulkChk";
    this.isBulkChk.Size = new Size(74, 19);
    this.isBulkChk.TabIndex = 6;
    this.isBulkChk.Text = "一括変換";
    this.isBulkChk.UseVisualStyleBackColor = true;
    this.isBulkChk.Visible = false;
    this.executeBtn.ForeColor = Color.Teal;
    this.executeBtn.Location = new Point(497, 231);
    this.executeBtn.Name = "executeBtn";
    this.executeBtn.Size = new Size(75, 23);
    this.executeBtn.TabIndex = 7;
    this.executeBtn.Text = "変換";
    this.executeBtn.UseVisualStyleBackColor = true;
    this.executeBtn.Click += new EventHandler(this.executeBtn_Click);
    this.cancelBtn.CausesValidation = false;
    this.cancelBtn.ForeColor = Color.IndianRed;
    this.cancelBtn.Location = new Point(587, 231);
    this.cancelBtn.Name = "cancelBtn";
    this.cancelBtn.Size = new Size(75, 23);
    this.cancelBtn.TabIndex = 8;
    this.cancelBtn.Text = "キャンセル";
    this.cancelBtn.UseVisualStyleBackColor = true;
    this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
    this.label1.AutoSize = true;
    this.label1.Location = new Point(50, 88);
    this.label1.Name = "label1";
    this.label1.Size = new Size(101, 15);
    this.label1.TabIndex = 9;
    this.label1.Text = "対象ファイル格納先";
    this.label2.AutoSize = true;
    this.label2.Location = new Point(42, 132);
    this.label2.Name = "label2";
    this.label2.Size = new Size(109, 15);
    this.label2.TabIndex = 10;
    this.label2.Text = "HTMLファイル出力先";
    this.setDefaultBtn.Location = new Point(42, 231);
    this.setDefaultBtn.Name = "setDefaultBtn";
    this.setDefaultBtn.Size = new Size(162, 23);
    this.setDefaultBtn.TabIndex = 11;
    this.setDefaultBtn.Text = "現在の値を既定値にする";
    this.setDefaultBtn.UseVisualStyleBackColor = true;
    this.setDefaultBtn.Click += new EventHandler(this.setDefaultBtn_Click);
    this.menuStrip.BackColor = SystemColors.Control;
    this.menuStrip.BackgroundImageLayout = ImageLayout.None;
    this.menuStrip.Items.AddRange(new ToolStripItem[]
    {
      this.ToolStripMenuItem
    });
    this.menuStrip.Location = new Point(0, 0);
    this.menuStrip.Name = "menuStrip";
    this.menuStrip.Size = new Size(724, 24);
    this.menuStrip.TabIndex = 12;
    this.menuStrip.Text = "menuStrip";
    this.ToolStripMenuItem.BackColor = SystemColors.Control;
    this.ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
    {
      this.LicenseTool,
      this.HelpTool
    });
    this.ToolStripMenuItem.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 128);
    this.ToolStripMenuItem.Name = "ToolStripMenuItem";
    this.ToolStripMenuItem.Size = new Size(52, 20);
    this.ToolStripMenuItem.Text = "メニュー";
    this.LicenseTool.Name = "LicenseTool";
    this.LicenseTool.Size = new Size(143, 22);
    this.LicenseTool.Text = "ライセンス認証";
    this.LicenseTool.Click += new EventHandler(this.LicenseTool_Click);
    this.HelpTool.DropDownItems.AddRange(new ToolStripItem[]
    {
      this.HelpMenuItem,
      this.VersionMenuItem
    });
    this.HelpTool.Name = "HelpTool";
    this.HelpTool.Size = new Size(143, 22);
    this.HelpTool.Text = "ヘルプ";
    this.HelpMenuItem.Name = "HelpMenuItem";
    this.HelpMenuItem.Size = new Size(142, 22);
    this.HelpMenuItem.Text = "ヘルプ";
    this.HelpMenuItem.Click += new EventHandler(this.HelpMenuItem_Click);
    this.VersionMenuItem.Name = "VersionMenuItem";
    this.VersionMenuItem.Size = new Size(142, 22);
    this.VersionMenuItem.Text = "バージョン情報";
    this.VersionMenuItem.Click += new EventHandler(this.VersionMenuItem_Click);
    this.lblTrialInfo.AutoSize = true;
    this.lblTrialInfo.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 128);
    this.lblTrialInfo.ForeColor = Color.MediumBlue;
    this.lblTrialInfo.Location = new Point(52, 52);
    this.lblTrialInfo.Name = "lblTrialInfo";
    this.lblTrialInfo.Size = new Size(55, 15);
    this.lblTrialInfo.TabIndex = 13;
    this.lblTrialInfo.Text = "試用期間";
    this.lblTrialInfo.Visible = false;
    this.AutoScaleDimensions = new SizeF(7f, 15f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(724, 286);
    this.Controls.Add(this.lblTrialInfo);
    this.Controls.Add(this.setDefaultBtn);
    this.Controls.Add(this.label2);
    this.Controls.Add(this.label1);
    this.Controls.Add(this.cancelBtn);
    this.Controls.Add(this.executeBtn);
    this.Controls.Add(this.isBulkChk);
    this.Controls.Add(this.selectOutputBtn);
    this.Controls.Add(this.selectInputBtn);
    this.Controls.Add(this.outputPath);
    this.Controls.Add(this.inputPath);
    this.Controls.Add(this.menuStrip);
    this.Font = new Font("Yu Gothic UI", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 128);
    this.FormBorderStyle = FormBorderStyle.FixedSingle;
    this.Icon = (Icon) resources.GetObject("$this.Icon");
    this.MainMenuStrip = this.menuStrip;
    this.MaximumSize = new Size(740, 325);
    this.Name = "mainForm";
    this.Text = "PlatConverter";
    this.Load += new EventHandler(this.mainForm_Load);
    this.menuStrip.ResumeLayout(false);
    this.menuStrip.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
