/*
 * A WinForms panel that shows the header and summary fields of an x9 file: path, last write time,
 * byte order, code page, standard, revision, create date and time, origin and destination, counts,
 * amounts, RCC and the $$ADD header. Open stores the ImageFile in m_file, and DoUpdate reads its
 * file-level fields from it, so Open has to run before any refresh. Record-level fields come from
 * the x9File passed to DoUpdate. The constructor saves the designed widths in Tag; DoUpdate
 * restores them before SetText widens boxes to fit. Close blanks and disables everything and drops
 * m_file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

namespace x9View
{
    public class FilePanel : BasePanel
    {
        /// <summary>
        /// Set by Open and cleared by Close; DoUpdate reads the path, byte order, code page and
        /// standard from it.
        /// </summary>
        private ImageFile m_file;
        /// <summary>
        /// Set through TreeView; Open calls FindRow on it, so it must be assigned before Open runs
        /// while the panel is visible.
        /// </summary>
        private x9TreeView m_treeView;

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TextBox FileEncoding;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label55;
        public System.Windows.Forms.TextBox FileEndian;
        private System.Windows.Forms.Label label15;
        public System.Windows.Forms.TextBox FileOriginPhone;
        public System.Windows.Forms.TextBox FileOriginContact;
        private System.Windows.Forms.Label label14;
        public System.Windows.Forms.TextBox FileDestName;
        private System.Windows.Forms.Label label13;
        public System.Windows.Forms.TextBox FileOriginName;
        private System.Windows.Forms.Label label12;
        public System.Windows.Forms.TextBox FileDestRoutingNumber;
        public System.Windows.Forms.TextBox FileOriginRoutingNumber;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelss;
        public System.Windows.Forms.TextBox FileTotal;
        public System.Windows.Forms.Label labelzz;
        public System.Windows.Forms.TextBox FileItems;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.TextBox FileRecords;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.TextBox FileCashLetters;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox FileCountry;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox FileTime;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox FileDate;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox FileRev;
        private System.Windows.Forms.Label labelxx;
        public System.Windows.Forms.TextBox LastModified;
        public System.Windows.Forms.TextBox FilePath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label labelca;
        public System.Windows.Forms.TextBox creditAmount;
        private System.Windows.Forms.Label label16;
        public System.Windows.Forms.TextBox tbType;
        private System.Windows.Forms.Label lbADD;
        public System.Windows.Forms.TextBox tbADD;
        private System.Windows.Forms.Label lbHasLengths;
        public System.Windows.Forms.TextBox tbHasLengths;
        private System.Windows.Forms.Label label17;
        public System.Windows.Forms.TextBox tbRCC;

        public FilePanel()
        {
            InitializeComponent();
            // Each resizable box keeps its designed width in Tag, and the panel keeps its own in
            // its Tag. DoUpdate casts these back with (int), so Tag must keep holding an int.
            FilePath.Tag = FilePath.Width;
            FileCashLetters.Tag = FileCashLetters.Width;
            FileRecords.Tag = FileRecords.Width;
            FileItems.Tag = FileItems.Width;
            FileTotal.Tag = FileTotal.Width;
            creditAmount.Tag = creditAmount.Width;
            Tag = Width;
        }

        public x9TreeView TreeView
        {
            set { m_treeView = value; }
        }

        /// <summary>
        /// Any x9File refreshes and shows the panel. Null or any other type only hides it, and the
        /// old field values stay in place.
        /// </summary>
        public x9EnumerableObject SelectedObject
        {
            set
            {
                x9File f = value as x9File;
                if (f != null)
                {
                    DoUpdate(f);
                    Visible = true;
                }
                else
                    Visible = false;
            }
        }

        /// <summary>
        /// Sizes the box to exactly the measured width of the text in its font. If that pushes its
        /// right edge past the panel's Right, the panel grows by the difference. For example, a box
        /// at Left 137 with 450 px of text has Right 587; against Right 535 the panel widens by 52.
        /// </summary>
        void SetText(TextBox t, string s)
        {
            Size size = TextRenderer.MeasureText(s, t.Font);
            t.Width = size.Width;
            t.Text = s;
            if (t.Right > Right)
                Width += t.Right - Right;
        }

        /// <summary>
        /// A null record does nothing. Otherwise it fills every field in turn, mixing m_file data
        /// with values from p.
        /// </summary>
        void DoUpdate(x9File p)
        {
            if (p != null)
            {
                string sText;

                // Close disables every child control, so they are turned back on before filling.
                foreach (Control c in Controls)
                {
                    c.Enabled = true;
                }
                // Widths go back to their designed values first, so a short value after a long one
                // shrinks its box again. The panel width is also reset before SetText may widen
                // it.
                FilePath.Width = (int) FilePath.Tag;
                FileCashLetters.Width = (int) FileCashLetters.Tag;
                FileRecords.Width = (int) FileRecords.Tag;
                FileItems.Width = (int) FileItems.Tag;
                FileTotal.Width = (int) FileTotal.Tag;
                creditAmount.Width = (int) creditAmount.Tag;
                Width = (int) Tag;

                {
                    sText = string.Copy(m_file.FileName);
                    SetText(FilePath, sText);
                }
                {
                    System.IO.FileInfo f = new System.IO.FileInfo(m_file.FileName);
                    // Shows an empty string when the file is no longer on disk; "f" is the
                    // culture's long date with short time.
                    LastModified.Text = f.Exists ? f.LastWriteTime.ToString("f") : "";
                }
                {
                    FileEndian.Text = m_file.ByteOrder.ToString();
                }
                {
                    FileEncoding.Text = m_file.CodePage.ToString();
                }
                {
                    tbType.Text = m_file.Standard.Description;
                }
                {
                    string sAdd = "";
                    Standard x = m_file.Standard;
                    // A standard Code that is not an integer counts as 0. Whenever the parsed code
                    // differs from the file's Revision, a suffix names which standard family
                    // applies. For example, Code "abc" gives 0, so any nonzero Revision gets the
                    // suffix.
                    int nCode;
                    if (!int.TryParse(x.Code, out nCode))
                        nCode = 0;
                    if (nCode != p.Revision)
                        sAdd = x.Is180 ? "(X9.100-180 CDN)" : "(X9.37)";
                    bool bCAD = p.IsCanadian;
                    FileRev.Text = $"{X9View.FormatForDisplay(p.Revision, bCAD)} {sAdd}";
                }

                {
                    // The Canadian flag is passed to every date, time and value formatter below.
                    bool bCAD = p.IsCanadian;
                    FileDate.Text = DisplayDate(p.CreateDate, bCAD);
                    FileTime.Text = DisplayTime(p.CreateTime, bCAD);
                    FileCountry.Text = p.Country;

                    FileOriginRoutingNumber.Text = p.OriginRoutingNumber;
                    FileOriginName.Text = p.OriginName;
                    FileOriginContact.Text = p.OriginContact;
                    FileOriginPhone.Text = p.OriginPhone;
                    FileDestRoutingNumber.Text= p.DestinationRoutingNumber;
                    FileDestName.Text = p.DestinationName;

                    // Each count is shown from both the stored value and the calculated one, and
                    // the box is resized to fit.
                    SetText(FileCashLetters, DisplayValue(p.CashLetterCount, p.CashLetterCount_Calculated, bCAD));
                    SetText(FileRecords, DisplayValue(p.RecordCount, p.RecordCount_Calculated, bCAD));
                    SetText(FileItems, DisplayValue(p.ItemCount, p.ItemCount_Calculated, bCAD));
                    {
                        string s = p.RCC.ToString();
                        // The non-conforming count is appended only when nonzero, e.g. RCC 3 with
                        // 1 non-conforming gives "3 (1 n/c)".
                        if (p.NonConformingRCC != 0)
                            s += " (" + p.NonConformingRCC + " n/c)";
                        SetText(tbRCC, s);
                    }
                    tbHasLengths.Text = p.ImageFile.UseLengths.ToString();
                    {
                        string add = p.ImageFile.ADD_Header;
                        if (!string.IsNullOrEmpty(add))
                        {
                            // The label already reads $$ADD, so the six-character "$$ADD " prefix
                            // is dropped: "$$ADD X" shows as "X".
                            if (add.StartsWith("$$ADD "))
                                add = add.Substring(6);
                            tbADD.Text = add;
                            lbADD.Visible = true;
                            tbADD.Visible = true;
                        }
                        else
                        {
                            lbADD.Visible = false;
                            tbADD.Visible = false;
                        }
                    }
                    // The same box shows the debit amount or the total amount, and labelzz is
                    // renamed to match; Close puts back "Total Amount".
                    if (p.HasDebitAmount)
                    {
                        sText = DisplayValue(p.DebitAmount, p.DebitAmount_Calculated, bCAD);
                        SetText(FileTotal, sText);
                        labelzz.Text = "Debit Amount:";
                    }
                    else
                    {
                        sText = DisplayValue(p.Amount, p.Amount_Calculated, bCAD);
                        SetText(FileTotal, sText);
                        labelzz.Text = "Total Amount:";
                    }
                    // The credit box is filled and its label shown only when the record has a
                    // credit amount; Close hides that label again.
                    if (p.HasCreditAmount)
                    {
                        sText = DisplayValue(p.CreditAmount, p.CreditAmount_Calculated, bCAD);
                        SetText(creditAmount, sText);
                        labelca.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// While the panel is hidden, Open only stores the file, and the panel is filled later
        /// through SelectedObject. When visible, it selects the root's row in the tree if one is
        /// found, enables the panel and refreshes from the root. A root that is not an x9File
        /// reaches DoUpdate as null and changes nothing.
        /// </summary>
        public void Open(ImageFile f)
        {
            m_file = f;
            if (Visible)
            {
                x9File p = f.Root as x9File;
                Row r = m_treeView.FindRow(p);
                if (r != null)
                    m_treeView.SetSelectedRow(r, true);

                Enabled = true;
                DoUpdate(p);
            }
        }

        /// <summary>
        /// Box widths are left as they are here; DoUpdate restores them on the next refresh.
        /// </summary>
        public void Close()
        {
            FilePath.Text = "";
            LastModified.Text = "";
            FileEndian.Text = "";
            FileEncoding.Text = "";
            tbType.Text = "";
            FileRev.Text = "";
            FileDate.Text = "";
            FileTime.Text = "";

            FileCountry.Text = "";
            FileOriginRoutingNumber.Text = "";
            FileOriginName.Text = "";
            FileOriginContact.Text = "";
            FileOriginPhone.Text = "";
            FileDestRoutingNumber.Text = "";
            FileDestName.Text = "";

            FileCashLetters.Text = "";
            FileRecords.Text = "";
            FileItems.Text = "";
            FileTotal.Text = "";
            labelzz.Text = "Total Amount";
            labelzz.Visible = true;
            creditAmount.Text = "";
            labelca.Visible = false;

            // Disabling every child control is undone by the loop at the start of DoUpdate.
            foreach (Control c in Controls)
            {
                c.Enabled = false;
            }
            m_file = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every value box starts disabled, read-only and borderless on the Control background,
        /// holding placeholder text until DoUpdate replaces it.
        /// </summary>
        private void InitializeComponent()
        {
            this.FileEncoding = new System.Windows.Forms.TextBox();
            this.label60 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.FileEndian = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.FileOriginPhone = new System.Windows.Forms.TextBox();
            this.FileOriginContact = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.FileDestName = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.FileOriginName = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.FileDestRoutingNumber = new System.Windows.Forms.TextBox();
            this.FileOriginRoutingNumber = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelss = new System.Windows.Forms.Label();
            this.FileTotal = new System.Windows.Forms.TextBox();
            this.labelzz = new System.Windows.Forms.Label();
            this.FileItems = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.FileRecords = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.FileCashLetters = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.FileCountry = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.FileTime = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.FileDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.FileRev = new System.Windows.Forms.TextBox();
            this.labelxx = new System.Windows.Forms.Label();
            this.LastModified = new System.Windows.Forms.TextBox();
            this.FilePath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelca = new System.Windows.Forms.Label();
            this.creditAmount = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbType = new System.Windows.Forms.TextBox();
            this.lbADD = new System.Windows.Forms.Label();
            this.tbADD = new System.Windows.Forms.TextBox();
            this.lbHasLengths = new System.Windows.Forms.Label();
            this.tbHasLengths = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbRCC = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // FileEncoding
            // 
            this.FileEncoding.BackColor = System.Drawing.SystemColors.Control;
            this.FileEncoding.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileEncoding.Enabled = false;
            this.FileEncoding.Location = new System.Drawing.Point(415, 112);
            this.FileEncoding.Name = "FileEncoding";
            this.FileEncoding.ReadOnly = true;
            this.FileEncoding.Size = new System.Drawing.Size(116, 16);
            this.FileEncoding.TabIndex = 0;
            this.FileEncoding.Text = "Encoding";
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Enabled = false;
            this.label60.Location = new System.Drawing.Point(338, 112);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(57, 15);
            this.label60.TabIndex = 1;
            this.label60.Text = "Encoding:";
            this.label60.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Enabled = false;
            this.label55.Location = new System.Drawing.Point(76, 112);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(45, 15);
            this.label55.TabIndex = 2;
            this.label55.Text = "Endian:";
            this.label55.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileEndian
            // 
            this.FileEndian.BackColor = System.Drawing.SystemColors.Control;
            this.FileEndian.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileEndian.Enabled = false;
            this.FileEndian.Location = new System.Drawing.Point(137, 112);
            this.FileEndian.Name = "FileEndian";
            this.FileEndian.ReadOnly = true;
            this.FileEndian.Size = new System.Drawing.Size(95, 16);
            this.FileEndian.TabIndex = 3;
            this.FileEndian.Text = "Endian";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Enabled = false;
            this.label15.Location = new System.Drawing.Point(81, 418);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(40, 15);
            this.label15.TabIndex = 4;
            this.label15.Text = "Phone:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileOriginPhone
            // 
            this.FileOriginPhone.BackColor = System.Drawing.SystemColors.Control;
            this.FileOriginPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileOriginPhone.Enabled = false;
            this.FileOriginPhone.Location = new System.Drawing.Point(137, 418);
            this.FileOriginPhone.Name = "FileOriginPhone";
            this.FileOriginPhone.ReadOnly = true;
            this.FileOriginPhone.Size = new System.Drawing.Size(144, 16);
            this.FileOriginPhone.TabIndex = 5;
            this.FileOriginPhone.Text = "Phone";
            // 
            // FileOriginContact
            // 
            this.FileOriginContact.BackColor = System.Drawing.SystemColors.Control;
            this.FileOriginContact.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileOriginContact.Enabled = false;
            this.FileOriginContact.Location = new System.Drawing.Point(137, 394);
            this.FileOriginContact.Name = "FileOriginContact";
            this.FileOriginContact.ReadOnly = true;
            this.FileOriginContact.Size = new System.Drawing.Size(144, 16);
            this.FileOriginContact.TabIndex = 6;
            this.FileOriginContact.Text = "Contact";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Enabled = false;
            this.label14.Location = new System.Drawing.Point(72, 394);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(49, 15);
            this.label14.TabIndex = 7;
            this.label14.Text = "Contact:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileDestName
            // 
            this.FileDestName.BackColor = System.Drawing.SystemColors.Control;
            this.FileDestName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileDestName.Enabled = false;
            this.FileDestName.Location = new System.Drawing.Point(415, 370);
            this.FileDestName.Name = "FileDestName";
            this.FileDestName.ReadOnly = true;
            this.FileDestName.Size = new System.Drawing.Size(116, 16);
            this.FileDestName.TabIndex = 8;
            this.FileDestName.Text = "FRBanydistrict    ";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Enabled = false;
            this.label13.Location = new System.Drawing.Point(356, 370);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(39, 15);
            this.label13.TabIndex = 9;
            this.label13.Text = "Name:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileOriginName
            // 
            this.FileOriginName.BackColor = System.Drawing.SystemColors.Control;
            this.FileOriginName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileOriginName.Enabled = false;
            this.FileOriginName.Location = new System.Drawing.Point(137, 370);
            this.FileOriginName.Name = "FileOriginName";
            this.FileOriginName.ReadOnly = true;
            this.FileOriginName.Size = new System.Drawing.Size(144, 16);
            this.FileOriginName.TabIndex = 10;
            this.FileOriginName.Text = "Origin Name";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.SystemColors.Control;
            this.label12.Enabled = false;
            this.label12.Location = new System.Drawing.Point(82, 370);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(39, 15);
            this.label12.TabIndex = 11;
            this.label12.Text = "Name:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileDestRoutingNumber
            // 
            this.FileDestRoutingNumber.BackColor = System.Drawing.SystemColors.Control;
            this.FileDestRoutingNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileDestRoutingNumber.Enabled = false;
            this.FileDestRoutingNumber.Location = new System.Drawing.Point(415, 346);
            this.FileDestRoutingNumber.Name = "FileDestRoutingNumber";
            this.FileDestRoutingNumber.ReadOnly = true;
            this.FileDestRoutingNumber.Size = new System.Drawing.Size(116, 16);
            this.FileDestRoutingNumber.TabIndex = 12;
            this.FileDestRoutingNumber.Text = "Routing Number";
            // 
            // FileOriginRoutingNumber
            // 
            this.FileOriginRoutingNumber.BackColor = System.Drawing.SystemColors.Control;
            this.FileOriginRoutingNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileOriginRoutingNumber.Enabled = false;
            this.FileOriginRoutingNumber.Location = new System.Drawing.Point(137, 346);
            this.FileOriginRoutingNumber.Name = "FileOriginRoutingNumber";
            this.FileOriginRoutingNumber.ReadOnly = true;
            this.FileOriginRoutingNumber.Size = new System.Drawing.Size(107, 16);
            this.FileOriginRoutingNumber.TabIndex = 13;
            this.FileOriginRoutingNumber.Text = "Routing Number";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Enabled = false;
            this.label11.Location = new System.Drawing.Point(303, 346);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(92, 15);
            this.label11.TabIndex = 14;
            this.label11.Text = "Routing Number:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Enabled = false;
            this.label10.Location = new System.Drawing.Point(29, 346);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(92, 15);
            this.label10.TabIndex = 15;
            this.label10.Text = "Routing Number:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Enabled = false;
            this.label9.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label9.Location = new System.Drawing.Point(366, 317);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(67, 16);
            this.label9.TabIndex = 16;
            this.label9.Text = "Destination";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelss
            // 
            this.labelss.AutoSize = true;
            this.labelss.Enabled = false;
            this.labelss.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelss.Location = new System.Drawing.Point(106, 317);
            this.labelss.Name = "labelss";
            this.labelss.Size = new System.Drawing.Size(40, 16);
            this.labelss.TabIndex = 17;
            this.labelss.Text = "Origin";
            this.labelss.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FileTotal
            // 
            this.FileTotal.BackColor = System.Drawing.SystemColors.Control;
            this.FileTotal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileTotal.Enabled = false;
            this.FileTotal.Location = new System.Drawing.Point(415, 250);
            this.FileTotal.Name = "FileTotal";
            this.FileTotal.ReadOnly = true;
            this.FileTotal.Size = new System.Drawing.Size(116, 16);
            this.FileTotal.TabIndex = 18;
            this.FileTotal.Text = "Total";
            // 
            // labelzz
            // 
            this.labelzz.AutoSize = true;
            this.labelzz.Enabled = false;
            this.labelzz.Location = new System.Drawing.Point(316, 250);
            this.labelzz.Name = "labelzz";
            this.labelzz.Size = new System.Drawing.Size(79, 15);
            this.labelzz.TabIndex = 19;
            this.labelzz.Text = "Debit Amount:";
            this.labelzz.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileItems
            // 
            this.FileItems.BackColor = System.Drawing.SystemColors.Control;
            this.FileItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileItems.Enabled = false;
            this.FileItems.Location = new System.Drawing.Point(415, 226);
            this.FileItems.Name = "FileItems";
            this.FileItems.ReadOnly = true;
            this.FileItems.Size = new System.Drawing.Size(116, 16);
            this.FileItems.TabIndex = 20;
            this.FileItems.Text = "Items";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Enabled = false;
            this.label8.Location = new System.Drawing.Point(356, 226);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(39, 15);
            this.label8.TabIndex = 21;
            this.label8.Text = "Items:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileRecords
            // 
            this.FileRecords.BackColor = System.Drawing.SystemColors.Control;
            this.FileRecords.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileRecords.Enabled = false;
            this.FileRecords.Location = new System.Drawing.Point(415, 202);
            this.FileRecords.Name = "FileRecords";
            this.FileRecords.ReadOnly = true;
            this.FileRecords.Size = new System.Drawing.Size(116, 16);
            this.FileRecords.TabIndex = 22;
            this.FileRecords.Text = "Records";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Enabled = false;
            this.label7.Location = new System.Drawing.Point(344, 202);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(51, 15);
            this.label7.TabIndex = 23;
            this.label7.Text = "Records:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileCashLetters
            // 
            this.FileCashLetters.BackColor = System.Drawing.SystemColors.Control;
            this.FileCashLetters.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileCashLetters.Enabled = false;
            this.FileCashLetters.Location = new System.Drawing.Point(415, 178);
            this.FileCashLetters.Name = "FileCashLetters";
            this.FileCashLetters.ReadOnly = true;
            this.FileCashLetters.Size = new System.Drawing.Size(116, 16);
            this.FileCashLetters.TabIndex = 24;
            this.FileCashLetters.Text = "Cash Letters";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Enabled = false;
            this.label6.Location = new System.Drawing.Point(322, 178);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(73, 15);
            this.label6.TabIndex = 25;
            this.label6.Text = "Cash Letters:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileCountry
            // 
            this.FileCountry.BackColor = System.Drawing.SystemColors.Control;
            this.FileCountry.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileCountry.Enabled = false;
            this.FileCountry.Location = new System.Drawing.Point(137, 250);
            this.FileCountry.Name = "FileCountry";
            this.FileCountry.ReadOnly = true;
            this.FileCountry.Size = new System.Drawing.Size(41, 16);
            this.FileCountry.TabIndex = 26;
            this.FileCountry.Text = "Country";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Enabled = false;
            this.label5.Location = new System.Drawing.Point(71, 250);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 15);
            this.label5.TabIndex = 27;
            this.label5.Text = "Country:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileTime
            // 
            this.FileTime.BackColor = System.Drawing.SystemColors.Control;
            this.FileTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileTime.Enabled = false;
            this.FileTime.Location = new System.Drawing.Point(137, 226);
            this.FileTime.Name = "FileTime";
            this.FileTime.ReadOnly = true;
            this.FileTime.Size = new System.Drawing.Size(87, 16);
            this.FileTime.TabIndex = 28;
            this.FileTime.Text = "Time";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Enabled = false;
            this.label4.Location = new System.Drawing.Point(49, 226);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 15);
            this.label4.TabIndex = 29;
            this.label4.Text = "Create Time:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileDate
            // 
            this.FileDate.BackColor = System.Drawing.SystemColors.Control;
            this.FileDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileDate.Enabled = false;
            this.FileDate.Location = new System.Drawing.Point(137, 202);
            this.FileDate.Name = "FileDate";
            this.FileDate.ReadOnly = true;
            this.FileDate.Size = new System.Drawing.Size(84, 16);
            this.FileDate.TabIndex = 30;
            this.FileDate.Text = "Date";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(50, 202);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 15);
            this.label3.TabIndex = 31;
            this.label3.Text = "Create Date:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FileRev
            // 
            this.FileRev.BackColor = System.Drawing.SystemColors.Control;
            this.FileRev.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileRev.Enabled = false;
            this.FileRev.Location = new System.Drawing.Point(137, 178);
            this.FileRev.Name = "FileRev";
            this.FileRev.ReadOnly = true;
            this.FileRev.Size = new System.Drawing.Size(144, 16);
            this.FileRev.TabIndex = 32;
            this.FileRev.Text = "Standard Level";
            // 
            // labelxx
            // 
            this.labelxx.AutoSize = true;
            this.labelxx.Enabled = false;
            this.labelxx.Location = new System.Drawing.Point(34, 178);
            this.labelxx.Name = "labelxx";
            this.labelxx.Size = new System.Drawing.Size(87, 15);
            this.labelxx.TabIndex = 33;
            this.labelxx.Text = "Standard Level:";
            this.labelxx.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LastModified
            // 
            this.LastModified.BackColor = System.Drawing.SystemColors.Control;
            this.LastModified.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.LastModified.Enabled = false;
            this.LastModified.Location = new System.Drawing.Point(137, 36);
            this.LastModified.Name = "LastModified";
            this.LastModified.ReadOnly = true;
            this.LastModified.Size = new System.Drawing.Size(394, 16);
            this.LastModified.TabIndex = 34;
            this.LastModified.Text = "Last Modified";
            // 
            // FilePath
            // 
            this.FilePath.BackColor = System.Drawing.SystemColors.Control;
            this.FilePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FilePath.Enabled = false;
            this.FilePath.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.FilePath.Location = new System.Drawing.Point(137, 10);
            this.FilePath.Name = "FilePath";
            this.FilePath.ReadOnly = true;
            this.FilePath.Size = new System.Drawing.Size(394, 16);
            this.FilePath.TabIndex = 35;
            this.FilePath.Text = "File Path";
            this.FilePath.WordWrap = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(89, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 16);
            this.label1.TabIndex = 36;
            this.label1.Text = "File:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Font = new System.Drawing.Font("Comic Sans MS", 8.25F);
            this.label2.Location = new System.Drawing.Point(39, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 15);
            this.label2.TabIndex = 37;
            this.label2.Text = "Last Modified:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelca
            // 
            this.labelca.AutoSize = true;
            this.labelca.Enabled = false;
            this.labelca.Location = new System.Drawing.Point(312, 274);
            this.labelca.Name = "labelca";
            this.labelca.Size = new System.Drawing.Size(83, 15);
            this.labelca.TabIndex = 38;
            this.labelca.Text = "Credit Amount:";
            this.labelca.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // creditAmount
            // 
            this.creditAmount.BackColor = System.Drawing.SystemColors.Control;
            this.creditAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.creditAmount.Enabled = false;
            this.creditAmount.Location = new System.Drawing.Point(415, 274);
            this.creditAmount.Name = "creditAmount";
            this.creditAmount.ReadOnly = true;
            this.creditAmount.Size = new System.Drawing.Size(116, 16);
            this.creditAmount.TabIndex = 39;
            this.creditAmount.Text = "Total";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Enabled = false;
            this.label16.Font = new System.Drawing.Font("Comic Sans MS", 8.25F);
            this.label16.Location = new System.Drawing.Point(86, 61);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(35, 15);
            this.label16.TabIndex = 40;
            this.label16.Text = "Type:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbType
            // 
            this.tbType.BackColor = System.Drawing.SystemColors.Control;
            this.tbType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbType.Enabled = false;
            this.tbType.Location = new System.Drawing.Point(137, 61);
            this.tbType.Name = "tbType";
            this.tbType.ReadOnly = true;
            this.tbType.Size = new System.Drawing.Size(375, 16);
            this.tbType.TabIndex = 41;
            this.tbType.Text = "Type";
            // 
            // lbADD
            // 
            this.lbADD.AutoSize = true;
            this.lbADD.Enabled = false;
            this.lbADD.Font = new System.Drawing.Font("Comic Sans MS", 8.25F);
            this.lbADD.Location = new System.Drawing.Point(79, 86);
            this.lbADD.Name = "lbADD";
            this.lbADD.Size = new System.Drawing.Size(50, 15);
            this.lbADD.TabIndex = 42;
            this.lbADD.Text = "$$ADD:";
            this.lbADD.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbADD
            // 
            this.tbADD.BackColor = System.Drawing.SystemColors.Control;
            this.tbADD.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbADD.Enabled = false;
            this.tbADD.Location = new System.Drawing.Point(137, 86);
            this.tbADD.Name = "tbADD";
            this.tbADD.ReadOnly = true;
            this.tbADD.Size = new System.Drawing.Size(394, 16);
            this.tbADD.TabIndex = 43;
            this.tbADD.Text = "$ADD";
            // 
            // lbHasLengths
            // 
            this.lbHasLengths.AutoSize = true;
            this.lbHasLengths.Enabled = false;
            this.lbHasLengths.Location = new System.Drawing.Point(50, 136);
            this.lbHasLengths.Name = "lbHasLengths";
            this.lbHasLengths.Size = new System.Drawing.Size(71, 15);
            this.lbHasLengths.TabIndex = 44;
            this.lbHasLengths.Text = "Has Lengths:";
            this.lbHasLengths.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbHasLengths
            // 
            this.tbHasLengths.BackColor = System.Drawing.SystemColors.Control;
            this.tbHasLengths.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbHasLengths.Enabled = false;
            this.tbHasLengths.Location = new System.Drawing.Point(137, 136);
            this.tbHasLengths.Name = "tbHasLengths";
            this.tbHasLengths.ReadOnly = true;
            this.tbHasLengths.Size = new System.Drawing.Size(95, 16);
            this.tbHasLengths.TabIndex = 45;
            this.tbHasLengths.Text = "Has Lengths";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Enabled = false;
            this.label17.Location = new System.Drawing.Point(364, 136);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(31, 15);
            this.label17.TabIndex = 46;
            this.label17.Text = "RCC:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbRCC
            // 
            this.tbRCC.BackColor = System.Drawing.SystemColors.Control;
            this.tbRCC.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbRCC.Enabled = false;
            this.tbRCC.Location = new System.Drawing.Point(415, 136);
            this.tbRCC.Name = "tbRCC";
            this.tbRCC.ReadOnly = true;
            this.tbRCC.Size = new System.Drawing.Size(116, 16);
            this.tbRCC.TabIndex = 47;
            this.tbRCC.Text = "Encoding";
            // 
            // FilePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tbRCC);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.tbHasLengths);
            this.Controls.Add(this.lbHasLengths);
            this.Controls.Add(this.tbADD);
            this.Controls.Add(this.lbADD);
            this.Controls.Add(this.tbType);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.creditAmount);
            this.Controls.Add(this.labelca);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.FilePath);
            this.Controls.Add(this.LastModified);
            this.Controls.Add(this.labelxx);
            this.Controls.Add(this.FileRev);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.FileDate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.FileTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.FileCountry);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.FileCashLetters);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.FileRecords);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.FileItems);
            this.Controls.Add(this.labelzz);
            this.Controls.Add(this.FileTotal);
            this.Controls.Add(this.labelss);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.FileOriginRoutingNumber);
            this.Controls.Add(this.FileDestRoutingNumber);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.FileOriginName);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.FileDestName);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.FileOriginContact);
            this.Controls.Add(this.FileOriginPhone);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.FileEndian);
            this.Controls.Add(this.label55);
            this.Controls.Add(this.label60);
            this.Controls.Add(this.FileEncoding);
            this.Font = new System.Drawing.Font("Comic Sans MS", 8.25F);
            this.Name = "FilePanel";
            this.Size = new System.Drawing.Size(535, 448);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
