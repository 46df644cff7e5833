// Stands in for the custom paging of ASP.NET 4.5's GridView (AllowCustomPaging, VirtualItemCount), which
// Mono's System.Web does not have: the grid is bound to one page of rows and its pager counts
// VirtualItemCount rows. Used by ucBrowseItems and ucBrowseDups.
using System.Collections;
using System.Web.UI.WebControls;

namespace GaltaVia
{
    public class PagedGridView : GridView
    {
        public bool AllowCustomPaging
        {
            get { return (bool)(ViewState["AllowCustomPaging"] ?? false); }
            set { ViewState["AllowCustomPaging"] = value; }
        }

        public int VirtualItemCount
        {
            get { return (int)(ViewState["VirtualItemCount"] ?? 0); }
            set { ViewState["VirtualItemCount"] = value; }
        }

        protected override int CreateChildControls(IEnumerable data, bool dataBinding)
        {
            if (dataBinding && data != null && AllowPaging && AllowCustomPaging)
                data = new Page(data, PageIndex * PageSize, VirtualItemCount);
            return base.CreateChildControls(data, dataBinding);
        }

        /// <summary>The bound page's rows placed at their offset in a collection of VirtualItemCount rows.</summary>
        class Page : ICollection
        {
            readonly ArrayList m_rows = new ArrayList();
            readonly int m_offset, m_count;

            public Page(IEnumerable rows, int offset, int count)
            {
                foreach (object o in rows) m_rows.Add(o);
                m_offset = offset;
                m_count = System.Math.Max(count, offset + m_rows.Count);
            }

            public int Count { get { return m_count; } }
            public bool IsSynchronized { get { return false; } }
            public object SyncRoot { get { return this; } }
            public void CopyTo(System.Array array, int index) { foreach (object o in this) array.SetValue(o, index++); }

            public IEnumerator GetEnumerator()
            {
                for (int i = 0; i < m_count; i++)
                    yield return (i >= m_offset && i < m_offset + m_rows.Count) ? m_rows[i - m_offset] : null;
            }
        }
    }
}
