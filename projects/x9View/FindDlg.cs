/*
 * A find-and-replace dialog that collects search options and raises events for the owner to act
 * on; it does no searching itself. Each button or F3 press raises Execute with a FindOp, then
 * moves the entered texts to the top of their history lists. Choosing a record type raises
 * RecordTypeChanged, and the handler fills in the field names offered under "Look in". Closing the
 * window is cancelled and reported through DialogClosed, so the owner decides whether to hide it.
 * DoReplace shows or hides the replace controls by shifting the lower controls and resizing the
 * form.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
#nullable disable
namespace x9View;

public class FindDlg : Form
{
    public class ExecuteEventArgs : EventArgs
    {
        /// <summary>
        /// The operation the owner should perform, chosen by which button or key raised Execute.
        /// </summary>
        public FindOp m_op;

        public ExecuteEventArgs(FindOp op)
        {
            m_op = op;
        }
    }

    public class RecordTypeChangedEventArgs : EventArgs
    {
        public string recType;

        /// <summary>
        /// Starts empty; RecordTypeChanged handlers add the field names of recType here, and
        /// OnRecordTypeChanged reads them back after the event returns.
        /// </summary>
        public List<string> fields;

        public RecordTypeChangedEventArgs(string _recType)
        {
            fields = new List<string>();
            recType = _recType;
        }
    }

    public delegate void ExecuteEventHandler(object sender, ExecuteEventArgs e);

    public delegate void RecordTypeChangedEventHandler(object sender, RecordTypeChangedEventArgs e);

    public delegate void DialogClosedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Records which layout is shown, so DoReplace shifts controls only when the mode actually
    /// changes.
    /// </summary>
    private bool m_isReplace;

    private CheckBox checkbox_MatchCase;

    private Button button_FindNext;

    private CheckBox checkbox_WholeField;

    private ComboBox list_SearchRecord;

    private ComboBox list_SearchField;

    private Button button_Replace;

    private ComboBox combobox_ReplaceWith;

    private Label label_ReplaceWith;

    private Button button_ReplaceAll;

    private ComboBox combobox_FindWhat;

    private Label label_FindWhat;

    private Label label_LookIn;

    private CheckBox checkbox_SearchUp;

    private GroupBox groupBox_FindOptions;

    private CheckBox cbUseRegex;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private Container components = null;

    public event ExecuteEventHandler Execute;

    /// <summary>
    /// The event is raised before the history is updated, so handlers still see the combobox text
    /// and items as they were when the user acted.
    /// </summary>
    private void OnExecute(FindOp op)
    {
        if (Execute != null)
        {
            Execute(this, new ExecuteEventArgs(op));
        }
        string text = combobox_FindWhat.Text;
        if (text.Length > 0)
        {
            // Removing the text before inserting it at index 0 keeps each entry once and makes the
            // list most-recent-first; the Text is set again so the box still shows the searched
            // text after its items change.
            combobox_FindWhat.Items.Remove(text);
            combobox_FindWhat.Items.Insert(0, text);
            combobox_FindWhat.Text = text;
        }
        // The replace history is updated only for replace operations, so a plain find never adds
        // the replace text to it.
        if (op == FindOp.ReplaceAll || op == FindOp.Replace)
        {
            text = combobox_ReplaceWith.Text;
            if (text.Length > 0)
            {
                combobox_ReplaceWith.Items.Remove(text);
                combobox_ReplaceWith.Items.Insert(0, text);
                combobox_ReplaceWith.Text = text;
            }
        }
    }

    public event RecordTypeChangedEventHandler RecordTypeChanged;

    /// <summary>
    /// Returns null when no handler is attached or when the handlers leave the list null or empty;
    /// OnRecordChanged then leaves the field list unchanged.
    /// </summary>
    private List<string> OnRecordTypeChanged(string _recType)
    {
        List<string> result = null;
        if (RecordTypeChanged != null)
        {
            RecordTypeChangedEventArgs recordTypeChangedEventArgs = new RecordTypeChangedEventArgs(_recType);
            RecordTypeChanged(this, recordTypeChangedEventArgs);
            if (recordTypeChangedEventArgs.fields != null && recordTypeChangedEventArgs.fields.Count > 0)
            {
                result = recordTypeChangedEventArgs.fields;
            }
        }
        return result;
    }

    public event DialogClosedEventHandler DialogClosed;

    /// <summary>
    /// OnFormClosing calls this and then cancels the close, so this event is the only sign the
    /// owner gets that the user closed the window.
    /// </summary>
    private void OnDialogClosed()
    {
        if (DialogClosed != null)
        {
            DialogClosed(this, new EventArgs());
        }
    }

    public FindDlg()
    {
        InitializeComponent();
        m_isReplace = false;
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

    public bool DoReplace
    {
        set
        {
            Text = (value ? "Replace" : "Find");
            SuspendLayout();
            int num = 0;
            int num2 = 0;
            // With the designer positions, entering replace mode gives num = 126 - 66 = 60 and
            // num2 = 361 - 324 = 37. The "Look in" row, options and buttons move down 60 to make
            // room for the replace row, and the form grows by 97. Leaving replace mode subtracts
            // the same amounts.
            if (value && !m_isReplace)
            {
                num = groupBox_FindOptions.Top - label_LookIn.Top;
                num2 = button_ReplaceAll.Bottom - button_Replace.Bottom;
                m_isReplace = true;
            }
            else if (!value && m_isReplace)
            {
                num = label_LookIn.Top - groupBox_FindOptions.Top;
                num2 = button_Replace.Bottom - button_ReplaceAll.Bottom;
                m_isReplace = false;
            }
            // When the requested mode is already shown, num stays 0 and only the title changes.
            if (num != 0)
            {
                button_Replace.Visible = value;
                button_ReplaceAll.Visible = value;
                combobox_ReplaceWith.Visible = value;
                label_ReplaceWith.Visible = value;
                label_LookIn.Top += num;
                list_SearchRecord.Top += num;
                list_SearchField.Top += num;
                groupBox_FindOptions.Top += num;
                button_Replace.Top += num;
                button_ReplaceAll.Top += num;
                button_FindNext.Top += num;
                base.Height += num2 + num;
            }
            ResumeLayout();
        }
    }

    public bool MatchCase
    {
        get
        {
            return checkbox_MatchCase.Checked;
        }
        set
        {
            checkbox_MatchCase.Checked = value;
        }
    }

    public bool UseRegexp
    {
        get
        {
            return cbUseRegex.Checked;
        }
        set
        {
            cbUseRegex.Checked = value;
        }
    }

    public bool MatchWhole
    {
        get
        {
            return checkbox_WholeField.Checked;
        }
        set
        {
            checkbox_WholeField.Checked = value;
        }
    }

    public bool SearchUp
    {
        get
        {
            return checkbox_SearchUp.Checked;
        }
        set
        {
            checkbox_SearchUp.Checked = value;
        }
    }

    /// <summary>
    /// The getter copies the items, so changes to the returned array do not reach the dialog; the
    /// setter shows the first entry as the current text.
    /// </summary>
    public string[] FindWhat_History
    {
        get
        {
            string[] array = new string[combobox_FindWhat.Items.Count];
            combobox_FindWhat.Items.CopyTo(array, 0);
            return array;
        }
        set
        {
            combobox_FindWhat.Items.Clear();
            if (value != null && value.Length != 0)
            {
                combobox_FindWhat.Items.AddRange(value);
                combobox_FindWhat.Text = value[0];
            }
        }
    }

    public string FindWhat => combobox_FindWhat.Text;

    public string[] ReplaceWith_History
    {
        get
        {
            string[] array = new string[combobox_ReplaceWith.Items.Count];
            combobox_ReplaceWith.Items.CopyTo(array, 0);
            return array;
        }
        set
        {
            combobox_ReplaceWith.Items.Clear();
            if (value != null && value.Length != 0)
            {
                combobox_ReplaceWith.Items.AddRange(value);
                combobox_ReplaceWith.Text = value[0];
            }
        }
    }

    public string ReplaceWith => combobox_ReplaceWith.Text;

    /// <summary>
    /// Index 0 is always "Any", ahead of the supplied record names.
    /// </summary>
    public List<string> Records
    {
        set
        {
            list_SearchRecord.Items.Clear();
            list_SearchRecord.Items.Add("Any");
            foreach (string item in value)
            {
                list_SearchRecord.Items.Add(item);
            }
        }
    }

    public string RecordType
    {
        get
        {
            return list_SearchRecord.Text;
        }
        set
        {
            // FindStringExact returns -1 for a missing name, so both a missing name and index 0
            // select "Any". Changing the selection raises SelectedIndexChanged, which rebuilds the
            // field list through OnRecordChanged.
            if (list_SearchRecord.Items.Count > 0)
            {
                int num = list_SearchRecord.FindStringExact(value);
                list_SearchRecord.SelectedIndex = ((num > 0) ? num : 0);
            }
        }
    }

    public string FieldType
    {
        get
        {
            return list_SearchField.Text;
        }
        set
        {
            if (list_SearchField.Items.Count > 0)
            {
                int num = list_SearchField.FindStringExact(value);
                list_SearchField.SelectedIndex = ((num > 0) ? num : 0);
            }
        }
    }

    private void InitializeComponent()
    {
        this.checkbox_WholeField = new System.Windows.Forms.CheckBox();
        this.checkbox_MatchCase = new System.Windows.Forms.CheckBox();
        this.button_FindNext = new System.Windows.Forms.Button();
        this.list_SearchRecord = new System.Windows.Forms.ComboBox();
        this.list_SearchField = new System.Windows.Forms.ComboBox();
        this.button_Replace = new System.Windows.Forms.Button();
        this.combobox_ReplaceWith = new System.Windows.Forms.ComboBox();
        this.label_ReplaceWith = new System.Windows.Forms.Label();
        this.button_ReplaceAll = new System.Windows.Forms.Button();
        this.combobox_FindWhat = new System.Windows.Forms.ComboBox();
        this.label_FindWhat = new System.Windows.Forms.Label();
        this.label_LookIn = new System.Windows.Forms.Label();
        this.checkbox_SearchUp = new System.Windows.Forms.CheckBox();
        this.groupBox_FindOptions = new System.Windows.Forms.GroupBox();
        this.cbUseRegex = new System.Windows.Forms.CheckBox();
        this.groupBox_FindOptions.SuspendLayout();
        this.SuspendLayout();
        checkbox_WholeField.AutoSize = true;
        checkbox_WholeField.FlatStyle = System.Windows.Forms.FlatStyle.System;
        checkbox_WholeField.Location = new System.Drawing.Point(16, 92);
        checkbox_WholeField.Name = "checkbox_WholeField";
        checkbox_WholeField.Size = new System.Drawing.Size(149, 24);
        checkbox_WholeField.TabIndex = 1;
        checkbox_WholeField.Text = "Match &whole field";
        checkbox_MatchCase.AutoSize = true;
        checkbox_MatchCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
        checkbox_MatchCase.Location = new System.Drawing.Point(16, 28);
        checkbox_MatchCase.Name = "checkbox_MatchCase";
        checkbox_MatchCase.Size = new System.Drawing.Size(107, 24);
        checkbox_MatchCase.TabIndex = 0;
        checkbox_MatchCase.Text = "Match &case";
        button_FindNext.CausesValidation = false;
        button_FindNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
        button_FindNext.Location = new System.Drawing.Point(13, 295);
        button_FindNext.Name = "button_FindNext";
        button_FindNext.Size = new System.Drawing.Size(140, 29);
        button_FindNext.TabIndex = 3;
        button_FindNext.Text = "&Find Next";
        button_FindNext.Click += new System.EventHandler(FindButton_Click);
        list_SearchRecord.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        list_SearchRecord.FlatStyle = System.Windows.Forms.FlatStyle.System;
        list_SearchRecord.Location = new System.Drawing.Point(14, 90);
        list_SearchRecord.Name = "list_SearchRecord";
        list_SearchRecord.Size = new System.Drawing.Size(62, 27);
        list_SearchRecord.TabIndex = 1;
        list_SearchRecord.SelectedIndexChanged += new System.EventHandler(OnRecordChanged);
        list_SearchField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        list_SearchField.Enabled = false;
        list_SearchField.FlatStyle = System.Windows.Forms.FlatStyle.System;
        list_SearchField.Location = new System.Drawing.Point(83, 90);
        list_SearchField.Name = "list_SearchField";
        list_SearchField.Size = new System.Drawing.Size(221, 27);
        list_SearchField.TabIndex = 2;
        button_Replace.CausesValidation = false;
        button_Replace.FlatStyle = System.Windows.Forms.FlatStyle.System;
        button_Replace.Location = new System.Drawing.Point(164, 295);
        button_Replace.Name = "button_Replace";
        button_Replace.Size = new System.Drawing.Size(140, 29);
        button_Replace.TabIndex = 4;
        button_Replace.Text = "&Replace";
        button_Replace.Visible = false;
        button_Replace.Click += new System.EventHandler(ReplaceButton_Click);
        combobox_ReplaceWith.FlatStyle = System.Windows.Forms.FlatStyle.System;
        combobox_ReplaceWith.Location = new System.Drawing.Point(13, 90);
        combobox_ReplaceWith.Name = "combobox_ReplaceWith";
        combobox_ReplaceWith.Size = new System.Drawing.Size(291, 27);
        combobox_ReplaceWith.TabIndex = 1;
        combobox_ReplaceWith.Visible = false;
        label_ReplaceWith.FlatStyle = System.Windows.Forms.FlatStyle.System;
        label_ReplaceWith.Location = new System.Drawing.Point(14, 66);
        label_ReplaceWith.Name = "label_ReplaceWith";
        label_ReplaceWith.Size = new System.Drawing.Size(91, 20);
        label_ReplaceWith.TabIndex = 16;
        label_ReplaceWith.Text = "Re&place with:";
        label_ReplaceWith.Visible = false;
        button_ReplaceAll.CausesValidation = false;
        button_ReplaceAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
        button_ReplaceAll.Location = new System.Drawing.Point(164, 331);
        button_ReplaceAll.Name = "button_ReplaceAll";
        button_ReplaceAll.Size = new System.Drawing.Size(140, 30);
        button_ReplaceAll.TabIndex = 5;
        button_ReplaceAll.Text = "Replace &All";
        button_ReplaceAll.Visible = false;
        button_ReplaceAll.Click += new System.EventHandler(ReplaceAll_Click);
        combobox_FindWhat.FlatStyle = System.Windows.Forms.FlatStyle.System;
        combobox_FindWhat.Location = new System.Drawing.Point(13, 34);
        combobox_FindWhat.Name = "combobox_FindWhat";
        combobox_FindWhat.Size = new System.Drawing.Size(291, 27);
        combobox_FindWhat.TabIndex = 0;
        label_FindWhat.AutoSize = true;
        label_FindWhat.FlatStyle = System.Windows.Forms.FlatStyle.System;
        label_FindWhat.Location = new System.Drawing.Point(14, 11);
        label_FindWhat.Name = "label_FindWhat";
        label_FindWhat.Size = new System.Drawing.Size(76, 19);
        label_FindWhat.TabIndex = 8;
        label_FindWhat.Text = "Find what:";
        label_LookIn.AutoSize = true;
        label_LookIn.FlatStyle = System.Windows.Forms.FlatStyle.System;
        label_LookIn.Location = new System.Drawing.Point(14, 66);
        label_LookIn.Name = "label_LookIn";
        label_LookIn.Size = new System.Drawing.Size(58, 19);
        label_LookIn.TabIndex = 18;
        label_LookIn.Text = "Look in:";
        checkbox_SearchUp.AutoSize = true;
        checkbox_SearchUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
        checkbox_SearchUp.Location = new System.Drawing.Point(16, 125);
        checkbox_SearchUp.Name = "checkbox_SearchUp";
        checkbox_SearchUp.Size = new System.Drawing.Size(98, 24);
        checkbox_SearchUp.TabIndex = 2;
        checkbox_SearchUp.Text = "Search up";
        checkbox_SearchUp.UseVisualStyleBackColor = true;
        groupBox_FindOptions.Controls.Add(cbUseRegex);
        groupBox_FindOptions.Controls.Add(checkbox_MatchCase);
        groupBox_FindOptions.Controls.Add(checkbox_SearchUp);
        groupBox_FindOptions.Controls.Add(checkbox_WholeField);
        groupBox_FindOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
        groupBox_FindOptions.Location = new System.Drawing.Point(14, 126);
        groupBox_FindOptions.Name = "groupBox_FindOptions";
        groupBox_FindOptions.Size = new System.Drawing.Size(290, 162);
        groupBox_FindOptions.TabIndex = 22;
        groupBox_FindOptions.TabStop = false;
        groupBox_FindOptions.Text = "Find options";
        cbUseRegex.AutoSize = true;
        cbUseRegex.FlatStyle = System.Windows.Forms.FlatStyle.System;
        cbUseRegex.Location = new System.Drawing.Point(16, 60);
        cbUseRegex.Name = "cbUseRegex";
        cbUseRegex.Size = new System.Drawing.Size(194, 24);
        cbUseRegex.TabIndex = 3;
        cbUseRegex.Text = "Use Regular Expressions";
        cbUseRegex.UseVisualStyleBackColor = true;
        base.AutoScaleBaseSize = new System.Drawing.Size(7, 20);
        base.CausesValidation = false;
        base.ClientSize = new System.Drawing.Size(323, 380);
        base.Controls.Add(groupBox_FindOptions);
        base.Controls.Add(list_SearchField);
        base.Controls.Add(list_SearchRecord);
        base.Controls.Add(combobox_FindWhat);
        base.Controls.Add(button_ReplaceAll);
        base.Controls.Add(button_Replace);
        base.Controls.Add(button_FindNext);
        base.Controls.Add(label_FindWhat);
        base.Controls.Add(label_LookIn);
        base.Controls.Add(label_ReplaceWith);
        base.Controls.Add(combobox_ReplaceWith);
        base.Font = new System.Drawing.Font("Comic Sans MS", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        base.KeyPreview = true;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "FindDlg";
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Find";
        base.TopMost = true;
        base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(OnFormClosing);
        base.KeyUp += new System.Windows.Forms.KeyEventHandler(OnKeyUp);
        this.groupBox_FindOptions.ResumeLayout(false);
        this.groupBox_FindOptions.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void FindButton_Click(object sender, EventArgs e)
    {
        OnExecute(FindOp.FindNext);
    }

    private void ReplaceButton_Click(object sender, EventArgs e)
    {
        OnExecute(FindOp.Replace);
    }

    private void ReplaceAll_Click(object sender, EventArgs e)
    {
        OnExecute(FindOp.ReplaceAll);
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        OnDialogClosed();
        e.Cancel = true;
    }

    /// <summary>
    /// For "Any" the field list is emptied and disabled. For any other record type the handler's
    /// field names replace the list, with "Any" first, and the previously shown field is selected
    /// again if it is in the new list; otherwise "Any" is selected.
    /// </summary>
    private void OnRecordChanged(object sender, EventArgs e)
    {
        var recordType = list_SearchRecord.Text;
        if (recordType == "Any")
        {
            list_SearchField.Items.Clear();
            list_SearchField.Items.Add("Any");
            list_SearchField.Items.Clear();
            list_SearchField.Enabled = false;
        }
        else
        {
            var list = OnRecordTypeChanged(recordType);
            // The field text is read before the list is cleared so that the same field can be
            // selected again afterward.
            recordType = list_SearchField.Text;
            if (list != null)
            {
                list_SearchField.Enabled = true;
                list_SearchField.Items.Clear();
                list_SearchField.Items.Add("Any");
                foreach (var item in list)
                {
                    list_SearchField.Items.Add(item);
                }
                var num = list_SearchField.FindStringExact(recordType);
                list_SearchField.SelectedIndex = ((num > 0) ? num : 0);
            }
        }
    }

    /// <summary>
    /// KeyPreview is set in InitializeComponent, so F3 reaches the form even while a child control
    /// has focus; Shift+F3 searches backward.
    /// </summary>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.F3)
        {
            if (e.Shift)
            {
                OnExecute(FindOp.SearchPrevious);
            }
            else
            {
                OnExecute(FindOp.SearchNext);
            }
        }
    }

    public static DialogResult FindMsgEOD(IWin32Window owner)
    {
        return MessageBoxEx.Show(owner, "The end of the document has been reached.", "Find", MessageBoxButtons.OK);
    }

    public static DialogResult FindMsgTOD(IWin32Window owner)
    {
        return MessageBoxEx.Show(owner, "The top of the document has been reached.", "Find", MessageBoxButtons.OK);
    }

    public static DialogResult FindMsgReplace(IWin32Window owner, int replaceCnt)
    {
        // For example, a count of 1 gives "Replaced 1 record" and a count of 3 gives "Replaced 3
        // records".
        var text = string.Format("Replaced {0} {1}", replaceCnt, (replaceCnt == 1) ? "record" : "records");
        return MessageBoxEx.Show(owner, text, "Replace", MessageBoxButtons.OK);
    }

    /// <summary>
    /// The designer sets TopMost to true; the owner can clear it, for example while it shows a
    /// message box of its own.
    /// </summary>
    public void SetNoTopMost()
    {
        TopMost = false;
    }

    public void SetTopMost()
    {
        TopMost = true;
    }
}
