// Plain stand-in for ReportViewer of Microsoft.Reporting.WebForms (a report renderer). It lays out
// no report definition: it shows the report's name and parameters, then one table per data source
// with the rows its data source control (an ObjectDataSource named by DataSourceId) selects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class ReportParameter
    {
        public ReportParameter() { }
        public ReportParameter(string name, string value) { Name = name; Values.Add(value); }
        public string Name { get; set; }
        public List<string> Values { get; } = new List<string>();
    }

    public class ReportDataSource
    {
        public ReportDataSource() { }
        public ReportDataSource(string name, object value) { Name = name; Value = value; }
        public string Name { get; set; }
        public string DataSourceId { get; set; }
        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource> { }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LocalReport
    {
        internal readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();
        public string ReportPath { get; set; }
        public string DisplayName { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter p in parameters) SetParameters(p);
        }

        public void SetParameters(ReportParameter parameter)
        {
            // Any parameter name is accepted, and its values are kept joined by ", " for display.
            // The real LocalReport rejects a name that its report definition lacks.
            Parameters[parameter.Name] = string.Join(", ", parameter.Values);
        }

        /// <summary>
        /// This does nothing here. Data sources are read again at every render anyway.
        /// </summary>
        public void Refresh() { }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class ReportViewer : WebControl
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public LocalReport LocalReport { get; } = new LocalReport();

        protected override void LoadViewState(object savedState)
        {
            Pair p = savedState as Pair;
            base.LoadViewState(p?.First);
            if (p?.Second is Hashtable h)
                foreach (DictionaryEntry e in h) LocalReport.Parameters[(string)e.Key] = (string)e.Value;
        }

        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), new Hashtable(LocalReport.Parameters));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string name = LocalReport.DisplayName ?? Path.GetFileNameWithoutExtension(LocalReport.ReportPath ?? "");
            writer.Write("<h3>{0}</h3><p>", HttpUtility.HtmlEncode(name));
            foreach (KeyValuePair<string, string> p in LocalReport.Parameters)
                writer.Write("{0}: {1}<br/>", HttpUtility.HtmlEncode(p.Key), HttpUtility.HtmlEncode(p.Value));
            writer.Write("</p>");
            foreach (ReportDataSource ds in LocalReport.DataSources)
            {
                object data = ds.Value;
                if (data == null && !string.IsNullOrEmpty(ds.DataSourceId))
                {
                    IDataSource source = NamingContainer.FindControl(ds.DataSourceId) as IDataSource;
                    // Only an ObjectDataSource is asked for rows. A DataSourceId that names any
                    // other kind of control leaves that table empty.
                    if (source is ObjectDataSource ods) data = ods.Select();
                }
                if (data != null && !(data is IEnumerable)) data = new[] { data };
                writer.Write("<h4>{0}</h4>", HttpUtility.HtmlEncode(ds.Name));
                GridView grid = new GridView { DataSource = data, EmptyDataText = "No data.", AutoGenerateColumns = false };
                foreach (object row in (IEnumerable)data ?? new object[0])
                {
                    // a column per simple property, nullable ones too
                    foreach (PropertyInfo p in row.GetType().GetProperties())
                    {
                        Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime))
                            grid.Columns.Add(new BoundField { DataField = p.Name, HeaderText = p.Name });
                    }
                    break;
                }
                grid.DataBind();
                grid.RenderControl(writer);
            }
        }
    }
}
