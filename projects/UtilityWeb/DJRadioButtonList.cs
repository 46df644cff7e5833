/*
 * Radio button list that can bind itself once on first load and can show a progress indicator when
 * clicked.
 */
namespace UtilityWeb;
using System;
using System.Web.UI.WebControls;


public class DJRadioButtonList : RadioButtonList {
    private Boolean autoDataBind;
    private Boolean showProgressOnClick;

    protected override void OnLoad(EventArgs e) {
        // With ViewState off, the flag reads false on each request, so the list rebinds on every
        // load.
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
            return Convert.ToBoolean(ViewState["IsAutoBound"] ?? false);
        }
        set {
            ViewState["IsAutoBound"] = value;
        }
    }
    public Boolean ShowProgressOnClick {
        get {
            return this.showProgressOnClick;
        }
        set {
            this.showProgressOnClick = value;
        }
    }
    protected override void CreateChildControls() {
        if (showProgressOnClick) {
            // Set on the list's outer element, so it fires for a click anywhere in the list, not
            // only on a choice that changes.
            Attributes.Add("onclick", "top.ShowProgress()");
        }
        base.CreateChildControls();
    }
}
