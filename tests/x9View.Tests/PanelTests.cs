// Panel and dialog tests: they create WinForms windows, so they need an X display (CI: Xvfb on :99).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MelsaRia;
using x9View;
using x9View.Fields;
using Xunit;

[Collection("display")]
public class PanelTests
{
    /// <summary>
    /// Resolved from the test assembly's base folder, so sample.x9 must sit beside the build
    /// output.
    /// </summary>
    private static string Sample => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.x9");

    private static T Find<T>(Control parent, string name) where T : Control
    {
        // Searches all descendants by name and takes the first match; a missing name throws
        // IndexOutOfRangeException on the empty array.
        return (T)parent.Controls.Find(name, true)[0];
    }

    private static Form Show(Control c)
    {
        Form form = new Form { Size = new Size(1000, 600) };
        form.Controls.Add(c);
        form.Show();
        // Processes the messages Show queued, so the control is laid out before the test reads it.
        Application.DoEvents();
        return form;
    }

    [Fact]
    public void FilePanel_ShowsStoredAndCalculatedValues()
    {
        ImageFile file = new ImageFile(Sample);
        x9TreeView tree = new x9TreeView { Dock = DockStyle.Left, DataSource = file.Root };
        // Linked to the tree so that opening a file can select the root row, which the last assert
        // checks.
        FilePanel panel = new FilePanel { Dock = DockStyle.Fill, TreeView = tree };
        using (Form form = Show(panel))
        {
            form.Controls.Add(tree);
            panel.Close();
            panel.Open(file);
            // The sample's two totals, $1,155.50 and $1,165.50, are expected side by side, the
            // second in parentheses.
            Assert.Equal("$1,155.50 ($1,165.50)", panel.FileTotal.Text);
            Assert.Equal("Total Amount:", panel.labelzz.Text);
            Assert.Equal("18", panel.FileRecords.Text);
            Assert.Equal("3", panel.FileItems.Text);
            Assert.Equal("1 (1 n/c)", panel.tbRCC.Text);
            Assert.Equal("01/31/2024", panel.FileDate.Text);
            Assert.Equal("EBCDIC", panel.FileEncoding.Text);
            Assert.Equal("3 ", panel.FileRev.Text);
            Assert.False(panel.labelca.Visible);
            Assert.Same(file.Root, tree.SelectedRow.Item);
        }
    }

    [Fact]
    public void MicrPanel_StepsThroughItemsAndWritesEditsBack()
    {
        ImageFile file = new ImageFile(Sample);
        x9ListView list = new x9ListView { Dock = DockStyle.Left, Width = 200 };
        list.Columns.Add("#", 100);
        // One row per item index, numbered from 0, so the panel has a row to select for each item.
        for (int i = 0; i < file.ItemCount; i++)
            list.Items.Add(i.ToString());
        MicrPanel panel = new MicrPanel { Dock = DockStyle.Fill, ListView = list };
        using (Form form = Show(panel))
        {
            form.Controls.Add(list);
            panel.Open(file, 0);
            Assert.Same(file.GetItem(0), panel.SelectedItem);
            Assert.NotNull(Find<PictureBox>(panel, "m_checkImage").Image);

            panel.MissingOnly = true;
            // With MissingOnly set, selection jumps to item 1, the one item counted as an error.
            Assert.Same(file.GetItem(1), panel.SelectedItem);
            Assert.Equal("1 of 1 errors remaining", Find<Label>(panel, "m_errorCount").Text);

            panel.MissingOnly = false;
            ImageNavigator nav = Find<ImageNavigator>(panel, "m_imageNavigator");
            // With three items, the end is item 2.
            nav.DoEnd();
            Assert.Same(file.GetItem(2), panel.SelectedItem);
            Assert.Equal("6", Find<TextBox>(panel, "m_epc").Text);
            nav.DoPrevious();
            Assert.Same(file.GetItem(1), panel.SelectedItem);

            Find<TextBox>(panel, "m_routeNumber").Text = "011000015";
            // The panel's private OnLostFocus(object, EventArgs) is invoked by reflection with the
            // panel as sender, so the edit is written back without moving focus.
            typeof(MicrPanel).GetMethod("OnLostFocus", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null)
                .Invoke(panel, new object[] { panel, EventArgs.Empty });
            Assert.Equal("011000015", file.GetItem(1).MICR.RouteNumber);
            Assert.False(file.GetItem(1).MICR.IsBad);
        }
    }

    [Fact]
    public void FindDlg_RaisesFindAndReplaceOperations()
    {
        FindDlg dlg = new FindDlg();
        List<FindOp> ops = new List<FindOp>();
        dlg.Execute += (s, e) => ops.Add(e.m_op);
        // Fills the field list for the chosen record type; only type 25 gets On-Us, which the
        // FieldType setter below must accept.
        dlg.RecordTypeChanged += (s, e) => { if (e.recType == "25") e.fields.Add("On-Us"); };
        dlg.Records = new List<string> { "01", "25" };
        // Set before Show; the title Replace is checked later.
        dlg.DoReplace = true;
        dlg.Show();
        Application.DoEvents();
        try
        {
            dlg.RecordType = "25";
            dlg.FieldType = "On-Us";
            Assert.Equal("On-Us", dlg.FieldType);
            Find<ComboBox>(dlg, "combobox_FindWhat").Text = "987654/";
            Find<ComboBox>(dlg, "combobox_ReplaceWith").Text = "987655/";
            // Each click must raise one Execute with its operation, and each typed text must enter
            // its history once.
            Find<Button>(dlg, "button_FindNext").PerformClick();
            Find<Button>(dlg, "button_ReplaceAll").PerformClick();
            Assert.Equal(new[] { FindOp.FindNext, FindOp.ReplaceAll }, ops.ToArray());
            Assert.Equal(new[] { "987654/" }, dlg.FindWhat_History);
            Assert.Equal(new[] { "987655/" }, dlg.ReplaceWith_History);
            Assert.Equal("Replace", dlg.Text);
        }
        finally
        {
            dlg.Dispose();
        }
    }

    [Fact]
    public void InvalidLicense_ShowsStatusAndKeepsDontShowChoice()
    {
        // The library is opened with a zero pointer and closed only to obtain its status; 107 is
        // then shown in the dialog text.
        int status = AMPLIB.ApiOpen(IntPtr.Zero);
        AMPLIB.ApiClose();
        Assert.Equal(107, status);
        using (InvalidLicense dlg = new InvalidLicense("Imaging engine: not licensed (code " + status + ")"))
        {
            dlg.Show();
            Application.DoEvents();
            Assert.Equal("Imaging engine: not licensed (code 107)", Find<RichTextBox>(dlg, "rtbStatus").Text);
            Find<CheckBox>(dlg, "cbDontShow").Checked = true;
            // Checking the box and clicking OK must store the choice in GlobalSettings.
            Find<Button>(dlg, "OKButton").PerformClick();
            Assert.True(X9View.GlobalSettings.DontShowInvalidLicenseDialog);
        }
    }

    [Fact]
    public void AnalyzeLog_ShowsEachMessageFormattedWithItsArguments()
    {
        AnalyzeLog log = new AnalyzeLog();
        // The first argument is itself a format applied to the rest, so Item 1,234 amount $125.50
        // fills Problem: {0}; 0000012550 is read as cents.
        log.Add(new AnalyzeLogItem { Code = new AnalyzeLogCode { Name = "MICR_BAD", Message = "Problem: {0}" }, Arguments = new object[] { "Item {0} amount {1}", 1234, new x9Amount("0000012550") } });
        // IsCanadian changes the format: 0000123456 shows as 1 234,56 $ and 20240131 as
        // 2024-01-31.
        log.Add(new AnalyzeLogItem { Code = new AnalyzeLogCode { Name = "TOTAL", Message = "{0} on {1}" }, Arguments = new object[] { new x9Amount("0000123456"), new x9Date("20240131") }, IsCanadian = true });
        Assert.Equal("Problem: Item 1,234 amount $125.50", log.Items[0].SubItems[1].Text);
        Assert.Equal("1 234,56 $ on 2024-01-31", log.Items[1].SubItems[1].Text);
    }

    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

    [Fact]
    public void AnalyzeLogHeader_RightClickOpensColumnMenu()
    {
        AnalyzeLog log = new AnalyzeLog { Dock = DockStyle.Fill };
        using (Form form = Show(log))
        {
            // A private NativeWindow field read by reflection; once the form shows it must already
            // hold a handle.
            NativeWindow header = (NativeWindow)typeof(AnalyzeLog).GetField("m_header", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(log);
            Assert.NotEqual(IntPtr.Zero, header.Handle);
            // lParam packs 20 in the high 16 bits and 50 in the low, (20 << 16) | 50 = 1310770;
            // this first message must not open the menu.
            SendMessage(header.Handle, 0x0202, IntPtr.Zero, (IntPtr)((20 << 16) | 50));
            Assert.Null(log.ColumnMenu);
            // The second message to the same point must create ColumnMenu, whose first entry is
            // Code.
            SendMessage(header.Handle, 0x0205, IntPtr.Zero, (IntPtr)((20 << 16) | 50));
            Assert.NotNull(log.ColumnMenu);
            Assert.Equal("Code", log.ColumnMenu.Items[0].Text);
            log.ColumnMenu.Items[0].PerformClick();
            // Clicking the entry hides its column by setting the width to 0.
            Assert.Equal(0, log.Columns[0].Width);
            log.ColumnMenu.Close();
        }
    }

    private class TestZoom : ZoomPictureBox
    {
        /// <summary>
        /// Exposes the protected mouse handlers so the test can send chosen buttons and points
        /// without a real mouse.
        /// </summary>
        public void Down(MouseButtons b, int x, int y) { OnMouseDown(new MouseEventArgs(b, 1, x, y, 0)); }
        public void Up(MouseButtons b, int x, int y) { OnMouseUp(new MouseEventArgs(b, 1, x, y, 0)); }
    }

    [Fact]
    public void ZoomPictureBox_ZoomsOnDraggedRectangleAndStepsBack()
    {
        // 400x200 image: red top-left quarter, white elsewhere; shown in a 200x100 box at half scale.
        Bitmap img = new Bitmap(400, 200);
        using (Graphics g = Graphics.FromImage(img))
        {
            g.Clear(Color.White);
            g.FillRectangle(Brushes.Red, 0, 0, 200, 100);
        }
        TestZoom zoom = new TestZoom { Size = new Size(200, 100), SizeMode = PictureBoxSizeMode.CenterImage };
        zoom.SetImage(img);
        // The pixel is read from zoom.Image, the bitmap the box displays, not from img.
        Assert.Equal(Color.White.ToArgb(), ((Bitmap)zoom.Image).GetPixel(150, 75).ToArgb());

        // A left drag from 0,0 to 100,50 covers the box's top-left quarter, which at half scale is
        // the red 200x100 area, so the same pixel turns red.
        zoom.Down(MouseButtons.Left, 0, 0);
        zoom.Up(MouseButtons.Left, 100, 50);
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)zoom.Image).GetPixel(150, 75).ToArgb());

        // A right press steps back to the earlier view, and the pixel is white again.
        zoom.Down(MouseButtons.Right, 10, 10);
        Assert.Equal(Color.White.ToArgb(), ((Bitmap)zoom.Image).GetPixel(150, 75).ToArgb());
    }
}
