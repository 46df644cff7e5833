// Added for x9View: the viewer's own controls the panels work with - the file tree, the item list,
// the image navigator and the analyze log with its items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infralution.Controls.VirtualTree;

namespace x9View
{
    /// <summary>The file tree: file, cash letters, bundles and items (DataSource = ImageFile.Root).</summary>
    public class x9TreeView : VirtualTree
    {
    }

    /// <summary>The item list, one row per item of the open file.</summary>
    public class x9ListView : ListView
    {
        public x9ListView()
        {
            View = View.Details;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
        }
    }

    /// <summary>
    /// First / previous / next / last buttons over Count items. With an ErrorMask it steps only
    /// through the masked indices. SelectedIndexChanged is raised for each change to a valid index.
    /// </summary>
    public class ImageNavigator : UserControl
    {
        private int m_count;
        private int m_index = -1;
        private List<int> m_mask;
        private readonly Label m_position = new Label();

        public event Action<int> SelectedIndexChanged;

        public ImageNavigator()
        {
            string[] captions = { "|<", "<", ">", ">|" };
            Action[] actions = { DoBegin, DoPrevious, DoNext, DoEnd };
            for (int i = 0; i < captions.Length; i++)
            {
                Action action = actions[i];
                Button b = new Button { Text = captions[i], Size = new Size(36, 24), Location = new Point(i < 2 ? i * 38 : 0, 8) };
                if (i >= 2)
                    b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                b.Click += (s, e) => action();
                Controls.Add(b);
            }
            m_position.TextAlign = ContentAlignment.MiddleCenter;
            m_position.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(m_position);
            Layout += (s, e) => LayoutButtons();
            UpdatePosition();
        }

        private void LayoutButtons()
        {
            Controls[2].Left = Width - 76;
            Controls[3].Left = Width - 38;
            m_position.SetBounds(78, 8, Math.Max(0, Width - 156), 24);
        }

        /// <summary>Setting the count drops the error mask and the selection.</summary>
        public int Count
        {
            get { return m_count; }
            set
            {
                m_count = value;
                m_mask = null;
                m_index = -1;
                UpdatePosition();
            }
        }

        /// <summary>Steps only through these indices from now on, starting at the first.</summary>
        public List<int> ErrorMask
        {
            set
            {
                m_mask = value != null && value.Count > 0 ? new List<int>(value) : null;
                if (m_mask != null)
                    SelectedIndex = m_mask[0];
                UpdatePosition();
            }
        }

        public int SelectedIndex
        {
            get { return m_index; }
            set
            {
                if (value < 0 || value >= m_count || value == m_index)
                    return;
                m_index = value;
                UpdatePosition();
                SelectedIndexChanged?.Invoke(value);
            }
        }

        public void DoNext()
        {
            int next = m_mask != null ? m_mask.FindIndex(i => i > m_index) : -1;
            if (m_mask != null && next >= 0)
                SelectedIndex = m_mask[next];
            else if (m_mask == null)
                SelectedIndex = m_index + 1;
        }

        public void DoPrevious()
        {
            int previous = m_mask != null ? m_mask.FindLastIndex(i => i < m_index) : -1;
            if (m_mask != null && previous >= 0)
                SelectedIndex = m_mask[previous];
            else if (m_mask == null)
                SelectedIndex = m_index - 1;
        }

        public void DoBegin()
        {
            SelectedIndex = m_mask != null ? m_mask[0] : 0;
        }

        public void DoEnd()
        {
            SelectedIndex = m_mask != null ? m_mask[m_mask.Count - 1] : m_count - 1;
        }

        private void UpdatePosition()
        {
            if (m_index < 0)
                m_position.Text = "";
            else if (m_mask != null)
                m_position.Text = string.Format("Error {0} of {1} (item {2} of {3})", m_mask.IndexOf(m_index) + 1, m_mask.Count, m_index + 1, m_count);
            else
                m_position.Text = string.Format("Item {0} of {1}", m_index + 1, m_count);
        }
    }

    /// <summary>An analyze message code: its name and its message text with {0}.. placeholders.</summary>
    public class AnalyzeLogCode
    {
        public string Name { get; set; }
        public string Message { get; set; }
    }

    /// <summary>One analyze-log entry: a code and the arguments its message is formatted with.</summary>
    public class AnalyzeLogItem
    {
        public AnalyzeLogCode Code { get; set; }
        [XmlIgnore]
        public object[] Arguments { get; set; }
        public bool IsCanadian { get; set; }
    }

    /// <summary>
    /// The analyze log: one row per message. A right-click on its column header opens a menu that
    /// shows or hides each column.
    /// </summary>
    public class AnalyzeLog : ListView
    {
        // Win32 LVM_GETHEADER, which HeaderControl sends to get the header window.
        private const int LVM_GETHEADER = 0x101F;
        private HeaderControl m_header;

        public AnalyzeLog()
        {
            View = View.Details;
            FullRowSelect = true;
            Columns.Add("Code", 120);
            Columns.Add("Message", 480);
        }

        public void Add(AnalyzeLogItem item)
        {
            Items.Add(new ListViewItem(new[] { item.Code.Name, item.FormatForDisplay() }));
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            m_header = new HeaderControl(this);
        }

        protected override void WndProc(ref Message m)
        {
            // Mono's list view draws its header as an inner child control (its header_control)
            // and does not answer LVM_GETHEADER; answer with that control's window.
            if (m.Msg == LVM_GETHEADER && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Control header = typeof(ListView).GetField("header_control", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this) as Control;
                m.Result = header != null ? header.Handle : IntPtr.Zero;
                return;
            }
            base.WndProc(ref m);
        }

        internal ContextMenuStrip ColumnMenu { get; private set; }

        /// <summary>A right-click at (x, y) on the header opens the column menu there.</summary>
        internal void OnColumnClick(MouseButtons button, int x, int y)
        {
            if (button != MouseButtons.Right)
                return;
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (ColumnHeader column in Columns)
            {
                ColumnHeader c = column;
                ToolStripMenuItem mi = new ToolStripMenuItem(c.Text) { Checked = c.Width > 0 };
                mi.Click += (s, e) =>
                {
                    if (c.Width > 0)
                    {
                        c.Tag = c.Width;
                        c.Width = 0;
                    }
                    else
                        c.Width = c.Tag is int w ? w : 100;
                };
                menu.Items.Add(mi);
            }
            ColumnMenu = menu;
            menu.Show(this, new Point(x, y));
        }
    }
}
