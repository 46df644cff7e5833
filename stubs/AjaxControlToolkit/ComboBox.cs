// Small working replacement for AjaxControlToolkit's ComboBox: a text box with a drop-down list of
// choices (an HTML input with a datalist). Free text is kept: a value not in the list becomes the
// Text and SelectedValue. Only the members the web app calls.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ComboBox : ListControl, IPostBackDataHandler
    {
        string FreeText
        {
            get { return (string)ViewState["FreeText"] ?? ""; }
            set { ViewState["FreeText"] = value; }
        }

        public override string Text
        {
            get { return SelectedItem != null ? SelectedItem.Value : FreeText; }
            set
            {
                ListItem item = Items.FindByValue(value ?? "") ?? Items.FindByText(value ?? "");
                ClearSelection();
                if (item != null) item.Selected = true;
                FreeText = item == null ? (value ?? "") : "";
            }
        }

        /// <summary>
        /// Unlike ListControl, whose SelectedValue setter throws for a value that is not among the
        /// items, this ComboBox keeps such a value as free text. The getter then returns that text.
        /// </summary>
        public override string SelectedValue
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Input; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            writer.AddAttribute("list", ClientID + "_list");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer) { }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            base.RenderEndTag(writer);
            writer.Write("<datalist id=\"{0}_list\">", ClientID);
            foreach (ListItem item in Items)
                writer.Write("<option value=\"{0}\">{1}</option>", HttpUtility.HtmlAttributeEncode(item.Value), HttpUtility.HtmlEncode(item.Text));
            writer.Write("</datalist>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Text) return false;
            Text = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
            OnSelectedIndexChanged(System.EventArgs.Empty);
        }
    }
}
