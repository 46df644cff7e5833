// Stand-in for Infralution.Controls.VirtualTree (a commercial WinForms tree control that is not
// available here): a small working tree with the members x9View calls - Row, FindRow and
// SetSelectedRow - plus DataSource, from which the rows are built (children are taken from
// items that are IEnumerable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>A row of the tree: one data item at a given depth.</summary>
    public class Row
    {
        public Row(object item, Row parentRow, int level)
        {
            Item = item;
            ParentRow = parentRow;
            Level = level;
        }

        public object Item { get; }
        public Row ParentRow { get; }
        public int Level { get; }
    }

    /// <summary>A tree that shows DataSource and its descendants, one row per item.</summary>
    public class VirtualTree : Control
    {
        private object m_dataSource;
        private readonly List<Row> m_rows = new List<Row>();
        private Row m_selectedRow;

        public event EventHandler SelectionChanged;

        public VirtualTree()
        {
            BackColor = SystemColors.Window;
            DoubleBuffered = true;
        }

        public object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                m_rows.Clear();
                m_selectedRow = null;
                if (value != null)
                    AddRows(value, null, 0);
                Invalidate();
            }
        }

        public Row SelectedRow => m_selectedRow;

        /// <summary>Finds the row that shows the given item, or null.</summary>
        public Row FindRow(object item)
        {
            foreach (Row row in m_rows)
                if (Equals(row.Item, item))
                    return row;
            return null;
        }

        /// <summary>Selects the row; with select false the row is deselected if it is the selected one.</summary>
        public void SetSelectedRow(Row row, bool select)
        {
            Row newRow = select ? row : (m_selectedRow == row ? null : m_selectedRow);
            if (newRow != m_selectedRow)
            {
                m_selectedRow = newRow;
                Invalidate();
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void AddRows(object item, Row parent, int level)
        {
            Row row = new Row(item, parent, level);
            m_rows.Add(row);
            if (item is IEnumerable children && !(item is string))
                foreach (object child in children)
                    AddRows(child, row, level + 1);
        }

        private int RowHeight => Font.Height + 4;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int index = e.Y / RowHeight;
            if (index >= 0 && index < m_rows.Count)
                SetSelectedRow(m_rows[index], true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = 0;
            foreach (Row row in m_rows)
            {
                Rectangle bounds = new Rectangle(4 + row.Level * 16, y, Width, RowHeight);
                bool selected = row == m_selectedRow;
                if (selected)
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, y, Width, RowHeight);
                TextRenderer.DrawText(e.Graphics, Convert.ToString(row.Item), Font, bounds,
                    selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter);
                y += RowHeight;
            }
        }
    }
}
