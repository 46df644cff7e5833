/*
 * A license warning dialog that shows a status text passed in by the caller, with two links and an
 * OK button. After the designer layout is built, brand settings replace the window title and the
 * sales link text and supply the targets opened by both links. Checking "Do not show again" before
 * pressing OK sets a global flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
#nullable disable
namespace x9View;

public class InvalidLicense : Form
{
    private Label label1;

    private Label label2;

    private LinkLabel linkLabel1;

    private LinkLabel linkLabel2;

    private Button OKButton;

    private string strSalesLink;

    private string strLicenseLink;

    private CheckBox cbDontShow;

    private Label label3;

    private RichTextBox rtbStatus;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private Container components = null;

    public InvalidLicense(string status)
    {
        InitializeComponent();
        // Runs after InitializeComponent so that the brand values overwrite the designer's title
        // and link text.
        AppBrandConfig();
        linkLabel1.Links.Add(0, linkLabel1.Text.Length, "Get License Manager");
        // Replaces the designer's placeholder status lines.
        rtbStatus.Text = status;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvalidLicense));
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.linkLabel1 = new System.Windows.Forms.LinkLabel();
        this.OKButton = new System.Windows.Forms.Button();
        this.linkLabel2 = new System.Windows.Forms.LinkLabel();
        this.cbDontShow = new System.Windows.Forms.CheckBox();
        this.label3 = new System.Windows.Forms.Label();
        this.rtbStatus = new System.Windows.Forms.RichTextBox();
        this.SuspendLayout();
        this.label1.Location = new System.Drawing.Point(12, 107);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(483, 147);
        this.label1.TabIndex = 0;
        this.label1.Text = resources.GetString("label1.Text");
        this.label2.Location = new System.Drawing.Point(12, 282);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(483, 32);
        this.label2.TabIndex = 1;
        this.label2.Text = "When you purchase and upgrade license this product you will also need to download MelsaRia’ free License Manager Application at:\r\n";
        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.linkLabel1.Location = new System.Drawing.Point(193, 323);
        this.linkLabel1.Name = "linkLabel1";
        this.linkLabel1.Size = new System.Drawing.Size(120, 16);
        this.linkLabel1.TabIndex = 2;
        this.linkLabel1.TabStop = true;
        this.linkLabel1.Text = "Get License Manager";
        this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel1_LinkClicked);
        this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.OKButton.Location = new System.Drawing.Point(225, 351);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(56, 24);
        this.OKButton.TabIndex = 1;
        this.OKButton.Text = "OK";
        this.OKButton.Click += new System.EventHandler(OKButton_Click);
        this.linkLabel2.Location = new System.Drawing.Point(181, 254);
        this.linkLabel2.Name = "linkLabel2";
        this.linkLabel2.Size = new System.Drawing.Size(144, 16);
        this.linkLabel2.TabIndex = 3;
        this.linkLabel2.TabStop = true;
        this.linkLabel2.Text = "Sales@MelsaRia.example";
        this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel2_LinkClicked);
        this.cbDontShow.AutoSize = true;
        this.cbDontShow.Location = new System.Drawing.Point(15, 351);
        this.cbDontShow.Name = "cbDontShow";
        this.cbDontShow.Size = new System.Drawing.Size(118, 19);
        this.cbDontShow.TabIndex = 4;
        this.cbDontShow.Text = "Do not show again";
        this.cbDontShow.UseVisualStyleBackColor = true;
        this.label3.Location = new System.Drawing.Point(12, 9);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(483, 17);
        this.label3.TabIndex = 5;
        this.label3.Text = "License Status";
        this.rtbStatus.BackColor = System.Drawing.SystemColors.Control;
        this.rtbStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.rtbStatus.Location = new System.Drawing.Point(15, 29);
        this.rtbStatus.Name = "rtbStatus";
        this.rtbStatus.ReadOnly = true;
        this.rtbStatus.Size = new System.Drawing.Size(480, 54);
        this.rtbStatus.TabIndex = 6;
        this.rtbStatus.Text = "Line 1\nLine 2\nLine 3";
        this.rtbStatus.WordWrap = false;
        base.AcceptButton = this.OKButton;
        base.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
        base.ClientSize = new System.Drawing.Size(507, 382);
        base.Controls.Add(this.rtbStatus);
        base.Controls.Add(this.label3);
        base.Controls.Add(this.cbDontShow);
        base.Controls.Add(this.linkLabel2);
        base.Controls.Add(this.OKButton);
        base.Controls.Add(this.linkLabel1);
        base.Controls.Add(this.label2);
        base.Controls.Add(this.label1);
        base.Font = new System.Drawing.Font("Comic Sans MS", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "InvalidLicense";
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "x9Viewer";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    protected void AppBrandConfig()
    {
        BrandInfo brandInfo = new BrandInfo();
        if (brandInfo != null)
        {
            Text = brandInfo.GetBrandSetting("AppTitle");
            linkLabel2.Text = brandInfo.GetBrandSetting("SalesText");
            strSalesLink = brandInfo.GetBrandSetting("SalesLink");
            strLicenseLink = brandInfo.GetBrandSetting("LicenseLink");
        }
    }

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Opens the brand's license target, not the link data added in the constructor.
        AppSettings.ProcessStart(strLicenseLink);
    }

    private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        AppSettings.ProcessStart(strSalesLink);
    }

    /// <summary>
    /// Only sets the flag and never clears it; the dialog closes through the button's DialogResult
    /// of OK.
    /// </summary>
    private void OKButton_Click(object sender, EventArgs e)
    {
        if (cbDontShow.Checked)
        {
            X9View.GlobalSettings.DontShowInvalidLicenseDialog = true;
        }
    }
}
