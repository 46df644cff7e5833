/*
 * Writes a readable HTML summary of a search into lblSummary. It starts with a line for the record
 * limit and the status filter, then adds one line per criterion other than the two status fields,
 * which the status phrase already covers.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;

using GaltaVia;

namespace GaltaVia
{
    public partial class ucCriteriaSummary : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A ShowCount of -1 gives "All Records"; for example, 50 gives "First 50 records". A
        /// criterion with a non-empty EqualValue is shown as "equals", otherwise as "between" its
        /// low and high values. Values are HTML-encoded because the label text is rendered as HTML
        /// with line breaks.
        /// </summary>
        public void ShowSummary(List<ItemDetailCriteria> criteriaList, int ShowCount, BrowseEventArgs.BrowseStatus status)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat((ShowCount == -1) ? "All Records" : "First {0} records", ShowCount);

            sb.AppendFormat((status == BrowseEventArgs.BrowseStatus.All) ? " of ANY status<br/>" : " where status is {0}<br/>", BrowseEventArgs.StatusFilterText(status));

            foreach (ItemDetailCriteria idc in criteriaList)
            {
                if (idc.FieldTag != EItemDetailField.ItemStatus && idc.FieldTag != EItemDetailField.IngestedItemStatus)
                {
                    if (idc.EqualValue.Length > 0)
                    {
                        sb.AppendFormat(" {0} equals {1}<br/>", mFieldName(idc.FieldTag), HttpUtility.HtmlEncode(idc.EqualValue));
                    }
                    else
                    {
                        sb.AppendFormat(" {0} between {1} and {2}<br/>", mFieldName(idc.FieldTag), HttpUtility.HtmlEncode(idc.LowValue), HttpUtility.HtmlEncode(idc.HighValue));
                    }
                }
            }

            lblSummary.Text = sb.ToString();
        }

        /// <summary>
        /// Two fields get custom display labels; every other field is shown by its enum name.
        /// </summary>
        private string mFieldName(EItemDetailField FieldTag)
        {
            switch (FieldTag)
            {
                case EItemDetailField.BusinessDate:
                    return "Payor Endorsement Date";
                case EItemDetailField.AccountNum:
                    return "Payor DIN";
                default:
                    return FieldTag.ToString();
            }
        }
    }
}
