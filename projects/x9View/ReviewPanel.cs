/*
 * A base panel for stepping through the items of an image file and correcting the ones a subclass
 * judges bad. Open runs IsBad over every item to build m_errors, and m_edits tracks which of those
 * indices no longer test bad, which UpdateErrorCount shows as a remaining count. Selection is kept
 * in step between an external list view and the image navigator: a change in either selects the
 * matching row or index, raises SelectedItemChanged, then calls DoUpdate and SetInitialFocus. The
 * selection handlers dereference m_listView without a null check, so ListView has to be assigned
 * before they run.
 */
using MelsaRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace x9View
{
    public abstract class ReviewPanel : BasePanel
    {
        /// <summary>
        /// The item currently shown; setting it to null makes the next selection compare in the
        /// change handlers see a new item even if the index is unchanged.
        /// </summary>
        protected x9Item m_item;

        public event Action<x9Item> SelectedItemChanged;

        private ImageFile m_file;
        /// <summary>
        /// Set true only in the constructor and cleared once ShowError fires, so the all-fixed
        /// message appears at most once per panel instance.
        /// </summary>
        private bool m_showMessage;

        private x9ListView m_listView;

        protected Label m_errorCount;
        protected ImageNavigator m_imageNavigator;
        protected CheckBox m_cbErr;
        /// <summary>
        /// Indices of items IsBad reported when the file was opened; m_edits holds the subset of
        /// these that now pass IsBad, each index at most once.
        /// </summary>
        protected List<int> m_errors;
        protected List<int> m_edits;

        /// <summary>
        /// Cleared on every mouse down and set only when a list selection picks a different item,
        /// so the following click knows whether the selection moved.
        /// </summary>
        private bool m_bChanged = false;
        protected TextBox m_lastFocus = null;

        public ReviewPanel()
        {
            // Runs first because the next line dereferences m_imageNavigator; being a virtual call
            // from the base constructor, it runs before the subclass's own constructor body.
            InitializeComponent();
            m_imageNavigator.SelectedIndexChanged += new Action<int>(imageNavigator_OnSelectedIndexChanged);
            m_item = null;
            m_showMessage = true;
            m_errors = new List<int>();
            m_edits = new List<int>();
            UpdateErrorCount();
            UpdateData();
        }

        public x9Item SelectedItem
        {
            get { return m_item; }
            // The setter never assigns m_item itself; it selects the row and sets the navigator
            // index, leaving m_item to the change handlers, and does nothing while no file is
            // open.
            set
            {
                if (m_file != null)
                {
                    int index = m_file.GetItemIndex(value);
                    if (!m_listView.Items[index].Selected)
                    {
                        m_listView.Items[index].Selected = true;
                        m_listView.EnsureVisible(index);
                    }
                    m_imageNavigator.SelectedIndex = index;
                }
            }
        }

        public bool MissingOnly
        {
            get
            {
                return m_cbErr.Checked;
            }
            set
            {
                m_cbErr.Checked = value;
            }
        }

        public x9ListView ListView
        {
            set
            {
                // Handlers are removed from the previous view first so it stops driving this
                // panel; removal with a fresh delegate works because delegates compare by target
                // and method.
                if (m_listView != null)
                {
                    m_listView.SelectedIndexChanged -= new EventHandler(listView_SelectedIndexChanged);
                    m_listView.MouseClick -= new MouseEventHandler(m_listView_MouseClick);
                    m_listView.MouseDown -= new MouseEventHandler(listView_MouseDown);
                }
                if (value != null)
                {
                    value.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);
                    value.MouseClick += new MouseEventHandler(m_listView_MouseClick);
                    value.MouseDown += new MouseEventHandler(listView_MouseDown);
                }
                m_listView = value;
            }
        }

        void listView_MouseDown(object sender, MouseEventArgs e)
        {
            m_bChanged = false;
        }

        void m_listView_MouseClick(object sender, MouseEventArgs e)
        {
            // A changed selection gets the full initial focus; otherwise the last text box is kept
            // in a local, the panel takes focus, and that box is refocused so the cursor returns
            // to the field it was in.
            if (m_bChanged)
            {
                SetInitialFocus(true);
            }
            else
            {
                TextBox temp = m_lastFocus;
                Focus();
                if (temp != null)
                {
                    temp.Focus();
                }
            }
        }

        void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With several rows selected only the first one counts.
            if (m_listView.SelectedIndices.Count > 0)
            {
                int index = m_listView.SelectedIndices[0];
                x9Item item = m_file.GetItem(index);
                if (m_item != item)
                {
                    m_item = item;
                    m_imageNavigator.SelectedIndex = index;
                    m_bChanged = true;
                    if (SelectedItemChanged != null)
                    {
                        SelectedItemChanged(m_item);
                    }
                    DoUpdate();
                    SetInitialFocus(true);
                }
            }
        }

        void imageNavigator_OnSelectedIndexChanged(int index)
        {
            // The index is used unchecked for both the list rows and the file items, so both must
            // hold the same number of entries.
            if (m_file != null && m_file.ItemCount > 0)
            {
                if (!m_listView.Items[index].Selected)
                {
                    m_listView.Items[index].Selected = true;
                    m_listView.EnsureVisible(index);
                }
                x9Item item = m_file.GetItem(index);
                if (m_item != item)
                {
                    m_item = item;
                    if (SelectedItemChanged != null)
                    {
                        SelectedItemChanged(m_item);
                    }
                    DoUpdate();
                    SetInitialFocus(true);
                }
            }
        }
        public abstract void SetInitialFocus(bool doControl);

        protected void m_cbErr_CheckedChanged(object sender, EventArgs e)
        {
            if (m_file != null)
            {
                // With errors to show, the navigator receives the error mask; otherwise the list's
                // selected row, or row 0, is reselected through SelectedItem after m_item is
                // cleared.
                if (MissingOnly && m_errors.Count > 0)
                {
                    m_item = null;
                    m_imageNavigator.Count = m_file.ItemCount;
                    m_imageNavigator.ErrorMask = m_errors;
                }
                else
                {
                    int index = 0;
                    if (m_listView.SelectedIndices.Count > 0)
                    {
                        index = m_listView.SelectedIndices[0];
                    }
                    m_item = null;
                    m_imageNavigator.Count = m_file.ItemCount;
                    SelectedItem = m_file.GetItem(index);
                }
                UpdateErrorCount();
            }
        }

        protected void ItemModified()
        {
            // Example: with errors at 2, 5 and 9, fixing item 5 removes and re-adds 5 to m_edits,
            // giving "2 of 3 errors remaining"; if item 5 turns bad again it is removed and not
            // re-added, and indices outside m_errors never enter m_edits.
            int index = m_imageNavigator.SelectedIndex;
            if (m_edits.Contains(index))
            {
                m_edits.Remove(index);
            }

            x9Item item = m_file.GetItem(index);
            if (m_errors.Contains(index) && !IsBad(item))
            {
                m_edits.Add(index);
            }
            UpdateErrorCount();
            // Fires only in missing-only mode once every error index is in m_edits.
            if (MissingOnly && m_showMessage && m_errors.Count == m_edits.Count && m_errors.Count > 0)
            {
                m_showMessage = false;
                ShowError();
            }
        }

        protected void panel_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // The library is opened with this panel's handle while visible and closed when
                // hidden.
                AMPLIB.ApiOpen(Handle);
                if (m_file != null && m_file.ItemCount > 0 && MissingOnly && m_errors.Count > 0)
                {
                    m_imageNavigator.ErrorMask = m_errors;
                }
                // m_edits is rebuilt from scratch since items may have changed while the panel was
                // hidden.
                m_edits = new List<int>();
                foreach (int index in m_errors)
                {
                    x9Item item = m_file.GetItem(index);
                    if (!IsBad(item))
                    {
                        m_edits.Add(index);
                    }
                }
                UpdateErrorCount();
                DoUpdate();
            }
            else
            {
                AMPLIB.ApiClose();
            }
        }

        public virtual void Close()
        {
            // Resets the panel to its empty state: controls disabled, both index lists replaced,
            // and the count label showing NO ERRORS while disabled.
            if (m_item != null)
            {
                m_item = null;
                m_file = null;
            }
            m_cbErr.Enabled = false;
            m_imageNavigator.Count = 0;
            m_imageNavigator.Enabled = false;
            m_errors = new List<int>();
            m_edits = new List<int>();
            UpdateData();
            m_errorCount.Enabled = false;
            m_errorCount.Text = "NO ERRORS";
        }

        public virtual void Open(ImageFile f, int selectedIndex)
        {
            m_file = f;
            // A null file is only stored; the lists and controls keep their previous state.
            if (m_file != null)
            {
                // The error list is rebuilt from the new file, and m_edits starts empty because
                // nothing in it has been fixed yet.
                m_errors.Clear();
                m_edits.Clear();
                for (int i = 0; i < m_file.ItemCount; ++i)
                {
                    x9Item item = m_file.GetItem(i);
                    if (IsBad(item))
                    {
                        m_errors.Add(i);
                    }
                }
                m_imageNavigator.Enabled = true;
                m_imageNavigator.Count = m_file.ItemCount;
                // In missing-only mode with errors the navigator gets the error mask and
                // selectedIndex is ignored.
                if (MissingOnly && m_errors.Count > 0)
                {
                    m_imageNavigator.ErrorMask = m_errors;
                }
                else
                {
                    m_imageNavigator.SelectedIndex = selectedIndex;
                }
                m_cbErr.Enabled = true;
                m_errorCount.Enabled = true;
            }
        }

        protected virtual void OnLostFocus(object sender, EventArgs e)
        {
            ItemModified();
        }

        protected void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Return or Down moves next, Up moves previous, and Home or End move to the ends only
            // with Control alone, since Modifiers must equal Control exactly. Each move records
            // the current item's edit through OnLostFocus before the navigator changes item.
            switch (e.KeyCode)
            {
                case Keys.Return:
                case Keys.Down:
                    OnLostFocus(this, new EventArgs());
                    m_imageNavigator.DoNext();
                    e.SuppressKeyPress = true;
                    break;
                case Keys.Up:
                    OnLostFocus(this, new EventArgs());
                    m_imageNavigator.DoPrevious();
                    e.SuppressKeyPress = true;
                    break;
                case Keys.Home:
                    if (e.Modifiers == Keys.Control)
                    {
                        OnLostFocus(this, new EventArgs());
                        m_imageNavigator.DoBegin();
                        e.SuppressKeyPress = true;
                    }
                    break;
                case Keys.End:
                    if (e.Modifiers == Keys.Control)
                    {
                        OnLostFocus(this, new EventArgs());
                        m_imageNavigator.DoEnd();
                        e.SuppressKeyPress = true;
                    }
                    break;
                default:
                    break;
            }
        }

        protected void UpdateErrorCount()
        {
            // Example: 4 errors with 1 edited shows "3 of 4 errors remaining"; outside
            // missing-only mode the label is blank.
            if (MissingOnly)
            {
                if (m_errors.Count > 0)
                {
                    m_errorCount.Text = (m_errors.Count - m_edits.Count).ToString() + " of " + m_errors.Count.ToString() + " errors remaining";
                }
                else
                {
                    m_errorCount.Text = "NO ERRORS";
                }
            }
            else
            {
                m_errorCount.Text = "";
            }
        }

        protected void m_checkImage_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a right click with an item selected opens the popup for that item.
            if (e.Button == MouseButtons.Right)
            {
                if (m_item != null)
                {
                    AMPLIB.ShowPopup(Handle, m_item);
                }
            }
        }

        /// <summary>
        /// Decides which items count as errors, both when a file is opened and when an item is
        /// rechecked after an edit.
        /// </summary>
        protected abstract bool IsBad(x9Item item);
        protected abstract void SetFocus();
        protected abstract void ShowError();
        protected abstract void UpdateData();
        protected abstract void DoUpdate();
        protected abstract void InitializeComponent();
    }
}
