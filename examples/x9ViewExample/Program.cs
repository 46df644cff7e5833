// Example for x9View: opens the X9 file named on the command line and shows the viewer's panels -
// the file panel beside the file tree, the MICR review panel beside the item list, the analyze log,
// the zoom picture box - with Find / Replace / License dialogs in the menu. An unlicensed imaging
// engine brings up the invalid-licence dialog at start.
// Usage: mono x9ViewExample.exe FILE.x9 [file|micr|log|zoom]
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelsaRia;
using x9View;
using x9View.Fields;

static class Program
{
    /// <summary>
    /// WinForms needs a single-threaded apartment on the UI thread for its dialogs and COM-based
    /// controls.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        // Without a file name the program prints its usage and exits with 2, before any window is
        // made.
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: x9ViewExample FILE.x9 [file|micr|log|zoom]");
            return 2;
        }
        ImageFile file = new ImageFile(args[0]);
        Console.WriteLine("{0}: {1} items, {2}, {3}, lengths {4}", file.FileName, file.ItemCount, file.CodePage, file.Standard.Description, file.UseLengths);
        // The optional second argument names the starting tab; without it the File tab is shown.
        Application.Run(new MainForm(file, args.Length > 1 ? args[1] : "file"));
        return 0;
    }
}

class MainForm : Form
{
    private readonly ImageFile m_file;
    private readonly TabControl m_tabs = new TabControl { Dock = DockStyle.Fill };
    private readonly x9TreeView m_tree = new x9TreeView { Dock = DockStyle.Left, Width = 200 };
    private readonly FilePanel m_filePanel = new FilePanel { Dock = DockStyle.Fill };
    private readonly x9ListView m_list = new x9ListView { Dock = DockStyle.Left, Width = 330 };
    // At its own size beside the list: docked to fill, it lays its left boxes out at negative x.
    private readonly MicrPanel m_micrPanel = new MicrPanel { Location = new Point(330, 0) };
    private readonly AnalyzeLog m_log = new AnalyzeLog { Dock = DockStyle.Fill };
    private readonly ZoomPictureBox m_zoom = new ZoomPictureBox { Dock = DockStyle.Fill, Message = "No image", SizeMode = PictureBoxSizeMode.CenterImage };
    private readonly Label m_status = new Label { Dock = DockStyle.Bottom, Height = 22 };
    /// <summary>
    /// Created on the first Find or Replace and then only hidden and shown again, so its settings
    /// and handlers persist.
    /// </summary>
    private FindDlg m_find;

    public MainForm(ImageFile file, string page)
    {
        m_file = file;
        Text = "x9ViewExample - " + file.FileName;
        Size = new Size(1260, 620);
        StartPosition = FormStartPosition.Manual;
        Location = new Point(0, 0);

        MenuStrip menu = new MenuStrip();
        menu.Items.Add("Find...", null, (s, e) => ShowFind(false));
        menu.Items.Add("Replace...", null, (s, e) => ShowFind(true));
        menu.Items.Add("License...", null, (s, e) => ShowLicense());

        // Each page adds its Fill control before its Left control. WinForms docks later-added
        // controls first, so the tree or list takes the left strip and the panel fills what
        // remains.
        AddPage("File", m_filePanel, m_tree);
        AddPage("MICR", m_micrPanel, m_list);
        AddPage("Analyze Log", m_log);
        AddPage("Zoom", m_zoom);
        // The order matters for the same reason: the menu, added last, docks first at the top, the
        // status label next at the bottom, and the tabs fill the rest.
        Controls.Add(m_tabs);
        Controls.Add(m_status);
        Controls.Add(menu);
        MainMenuStrip = menu;

        m_tree.DataSource = file.Root;
        // With no selection, or a row whose item is not an x9EnumerableObject, the panel gets
        // null.
        m_tree.SelectionChanged += (s, e) => m_filePanel.SelectedObject = m_tree.SelectedRow?.Item as x9EnumerableObject;
        m_filePanel.TreeView = m_tree;

        m_list.Columns.Add("#", 30);
        m_list.Columns.Add("Route", 90);
        m_list.Columns.Add("On-Us", 110);
        m_list.Columns.Add("Amount", 90);
        // One row per item is added with blank cells. RefreshList indexes m_list.Items by item
        // number, so the rows must exist before it runs.
        for (int i = 0; i < file.ItemCount; i++)
            m_list.Items.Add(new ListViewItem(new[] { (i + 1).ToString(), "", "", "" }));
        RefreshList();
        m_micrPanel.ListView = m_list;
        // Every selection change recomputes all rows, not only the selected one.
        m_micrPanel.SelectedItemChanged += item => { RefreshList(); m_status.Text = "Selected " + item; };

        FillLog();

        // An unknown page name gives IndexOf -1, which Math.Max turns into 0, the File tab. For
        // example, "log" gives 2 and "zoom" gives 3.
        m_tabs.SelectedIndex = Math.Max(0, new[] { "file", "micr", "log", "zoom" }.ToList().IndexOf(page));
        // The panels are opened in Shown, once the form has a window handle, which ApiOpen needs.
        Shown += OnShown;
    }

    private void AddPage(string title, params Control[] controls)
    {
        TabPage tab = new TabPage(title);
        foreach (Control c in controls)
            tab.Controls.Add(c);
        m_tabs.TabPages.Add(tab);
    }

    private void OnShown(object sender, EventArgs e)
    {
        m_filePanel.Close();
        m_filePanel.Open(m_file);
        m_micrPanel.Open(m_file, 0);
        // With no items, front is null and the zoom box is given null.
        WorkImage front = m_file.ItemCount > 0 ? m_file.GetItem(0).Front(0) : null;
        // new Bitmap copies the front image, so the box holds its own bitmap rather than the
        // item's.
        m_zoom.SetImage(front != null ? new Bitmap(front.Image) : null);
        // The engine is opened and closed at once only to read its status. A nonzero status brings
        // up the licence dialog unless the global setting suppresses it.
        int status = AMPLIB.ApiOpen(Handle);
        AMPLIB.ApiClose();
        if (status != 0 && !X9View.GlobalSettings.DontShowInvalidLicenseDialog)
            ShowLicense();
    }

    private void ShowLicense()
    {
        // The status is probed again here, so the dialog reflects the engine as it is when the
        // menu is used, not at start.
        int status = AMPLIB.ApiOpen(Handle);
        AMPLIB.ApiClose();
        using (InvalidLicense dlg = new InvalidLicense(status == 0 ? "Imaging engine: licensed" :
            "Imaging engine: not licensed (code " + status + ")\nItem popup: disabled"))
            dlg.ShowDialog(this);
        // ShowDialog is modal, so this reads the setting after the user has closed the dialog.
        m_status.Text = "Don't show invalid-licence dialog: " + X9View.GlobalSettings.DontShowInvalidLicenseDialog;
    }

    private void RefreshList()
    {
        for (int i = 0; i < m_file.ItemCount; i++)
        {
            MelsaRia.x9IF.IMICR micr = m_file.GetItem(i).MICR;
            ListViewItem row = m_list.Items[i];
            row.SubItems[1].Text = micr.RouteNumber;
            row.SubItems[2].Text = micr.OnUs.Trim();
            // The raw amount is wrapped in x9Amount before display formatting.
            row.SubItems[3].Text = X9View.FormatForDisplay(new x9Amount(micr.Amount), false);
            // Rows with a bad MICR line are shown in red, others in the normal window text colour.
            row.ForeColor = micr.IsBad ? Color.Red : SystemColors.WindowText;
        }
    }

    /// <summary>The analyze messages: control totals that differ from the records, and items with a bad MICR line.</summary>
    private void FillLog()
    {
        // The cast requires the root to be an x9File; any other root throws InvalidCastException.
        x9File f = (x9File)m_file.Root;
        AnalyzeLogCode total = new AnalyzeLogCode { Name = "FILE_TOTAL", Message = "File control total {0} differs from the items' total {1}." };
        AnalyzeLogCode micr = new AnalyzeLogCode { Name = "MICR_BAD", Message = "{0}" };
        AnalyzeLogCode items = new AnalyzeLogCode { Name = "FILE_ITEMS", Message = "The file has {0} items created {1} at {2}." };
        // The item summary is always logged, before any difference is reported.
        m_log.Add(new AnalyzeLogItem { Code = items, Arguments = new object[] { f.ItemCount_Calculated, f.CreateDate, f.CreateTime }, IsCanadian = f.IsCanadian });
        // Both totals are cast to decimal and compared, and the difference is logged only when
        // they are unequal.
        if ((decimal)f.Amount != (decimal)f.Amount_Calculated)
            m_log.Add(new AnalyzeLogItem { Code = total, Arguments = new object[] { f.Amount, f.Amount_Calculated }, IsCanadian = f.IsCanadian });
        for (int i = 0; i < m_file.ItemCount; i++)
            if (m_file.GetItem(i).MICR.IsBad)
                m_log.Add(new AnalyzeLogItem { Code = micr, Arguments = new object[] { "Item {0} ({1}): MICR line is not valid.", i + 1, new x9Amount(m_file.GetItem(i).MICR.Amount) }, IsCanadian = f.IsCanadian });
    }

    private void ShowFind(bool replace)
    {
        if (m_find == null)
        {
            m_find = new FindDlg();
            m_find.Records = new[] { "01", "10", "20", "25", "26", "50", "52", "70", "90", "99" }.ToList();
            m_find.RecordType = "Any";
            m_find.RecordTypeChanged += (s, e) =>
            {
                // Only record type 25 gets field names; for any other type the list is left as the
                // dialog passed it.
                if (e.recType == "25")
                    e.fields.AddRange(new[] { "Auxiliary On-Us", "External Processing Code", "Payor Bank Routing Number", "On-Us", "Item Amount" });
            };
            m_find.Execute += (s, e) => m_status.Text = string.Format("Find dialog raised {0}: find '{1}' replace '{2}' in {3}/{4}",
                e.m_op, m_find.FindWhat, m_find.ReplaceWith, m_find.RecordType, m_find.FieldType);
            // Closing hides the dialog instead of disposing it, which keeps m_find usable for the
            // next Show.
            m_find.DialogClosed += (s, e) => m_find.Hide();
        }
        // The replace flag is set on every call, since the same dialog serves both Find and
        // Replace.
        m_find.DoReplace = replace;
        m_find.Show(this);
    }
}
