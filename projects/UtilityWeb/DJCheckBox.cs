/*
 * Check box that turns its confirm and alert message properties into one client onclick script,
 * built in CreateChildControls. The messages and Data are kept in ViewState and survive postbacks,
 * while ShowProgressOnClick is a plain field. Each message that is set adds a fragment guarded by
 * the box's new checked state. The fragments are joined in a fixed order: checked confirm,
 * unchecked confirm, checked alert, unchecked alert, then the progress call.
 */
namespace UtilityWeb;
using System;
using System.Web;
using System.Web.UI.WebControls;

public class DJCheckBox : CheckBox {
    private Boolean showProgressOnClick;

    public object Data {
        get {
            return ViewState["Data"];
        }
        set {
            ViewState["Data"] = value;
        }
    }
    public string AfterCheckedConfirm {
        get {
            return (ViewState["AfterCheckedConfirm"] as string) ?? string.Empty;
        }
        set {
            ViewState["AfterCheckedConfirm"] = value;
        }
    }
    public string AfterUncheckedConfirm {
        get {
            return (ViewState["AfterUncheckedConfirm"] as string) ?? string.Empty;
        }
        set {
            ViewState["AfterUncheckedConfirm"] = value;
        }
    }
    public string AfterCheckedAlert {
        get {
            return (ViewState["AfterCheckedAlert"] as string) ?? string.Empty;
        }
        set {
            ViewState["AfterCheckedAlert"] = value;
        }
    }
    public string AfterUncheckedAlert {
        get {
            return (ViewState["AfterUncheckedAlert"] as string) ?? string.Empty;
        }
        set {
            ViewState["AfterUncheckedAlert"] = value;
        }
    }
    public Boolean ShowProgressOnClick {
        get {
            return showProgressOnClick;
        }
        set {
            showProgressOnClick = value;
        }
    }

    protected override void CreateChildControls() {
        // Script that posts this control back; it is spliced in only after an accepted confirm,
        // and only when AutoPostBack is set.
        string doPostBack = Page.ClientScript.GetPostBackEventReference(this, null);
        string oc = string.Empty;

        if (AfterCheckedConfirm.Length > 0) {
            if (AutoPostBack) {
                // Returning false from onclick stops the browser from changing the box, so a
                // refused confirm leaves it as it was. JavaScriptStringEncode keeps quotes in the
                // message from ending the literal. Example: Sure? gives if (this.checked) { if
                // (confirm('Sure?')) {postback} else { return false }};
                oc += string.Format("if (this.checked) {{ if (confirm('{0}')) {{{1}}} else {{ return false }}}};", HttpUtility.JavaScriptStringEncode(AfterCheckedConfirm), doPostBack);
            } else {
                // This form always returns when the box becomes checked, so later fragments never
                // run in that state.
                oc += string.Format("if (this.checked) {{ return confirm('{0}')}};", HttpUtility.JavaScriptStringEncode(AfterCheckedConfirm));
            }
        }
        if (AfterUncheckedConfirm.Length > 0) {
            if (AutoPostBack) {
                oc += string.Format("if (!this.checked) {{ if (confirm('{0}')) {{{1}}} else {{ return false }}}};", HttpUtility.JavaScriptStringEncode(AfterUncheckedConfirm), doPostBack);
            } else {
                // Same as above for unchecking: later fragments then run only when the box becomes
                // checked.
                oc += string.Format("if (!this.checked) {{ return confirm('{0}') }};", HttpUtility.JavaScriptStringEncode(AfterUncheckedConfirm));
            }
        }
        if (AfterCheckedAlert.Length > 0) {
            oc += string.Format("if (this.checked) {{ alert('{0}'); }};", HttpUtility.JavaScriptStringEncode(AfterCheckedAlert));
        }
        if (AfterUncheckedAlert.Length > 0) {
            oc += string.Format("if (!this.checked) {{ alert('{0}'); }};", HttpUtility.JavaScriptStringEncode(AfterUncheckedAlert));
        }
        if (showProgressOnClick) {
            oc += "top.ShowProgress();";
        }

        // With no property set, no onclick attribute is written at all.
        if (oc.Length > 0) {
            this.Attributes.Add("onclick", oc);
        }
        base.CreateChildControls();
    }

}
