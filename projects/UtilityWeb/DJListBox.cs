/*
 * List box that, with AutoDataBind, binds on its first load only. The ViewState flag stops
 * rebinding on postbacks and so keeps posted selections.
 */
namespace UtilityWeb;
using System;
using System.Web.UI.WebControls;


public class DJListBox : ListBox {
    private Boolean autoDataBind;

    protected override void OnLoad(EventArgs e) {
        if (AutoDataBind && !IsAutoBound) {
            this.DataBind();
            IsAutoBound = true;
        }
        base.OnLoad(e);
    }

    public Boolean AutoDataBind {
        get {
            return autoDataBind;
        }
        set {
            autoDataBind = value;
        }
    }
    private Boolean IsAutoBound {
        get {
            // No entry means not yet bound.
            return Convert.ToBoolean(ViewState["IsAutoBound"] ?? false);
        }
        set {
            ViewState["IsAutoBound"] = value;
        }
    }
}
