/*
 * Drop-down list that can bind itself once on first load and can start a wait indicator when its
 * selection changes. Its settings are plain fields; only the private auto-bound flag is also
 * written to ViewState.
 */
namespace UtilityWeb;
using System;
using System.Web.UI.WebControls;

/// <summary>
/// Unlike the other lists here, none of these public settings are kept in ViewState.
/// </summary>
public class DJDropDownList : DropDownList {
    private string _data;
    private Boolean autoDataBind;
    private Boolean _isAutoBound;
    private Boolean _ignoreSelectedValueNoItems;
    private Boolean showProgressOnClick;

    public string Data {
        get {
            return _data;
        }
        set {
            _data = value;
        }
    }

    protected override void OnLoad(EventArgs e) {
        // IsAutoBound is kept in ViewState, so AutoDataBind binds once and postbacks keep the
        // posted selection.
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
            object o = ViewState["IsAutoBound"];
            // The field keeps the flag within the current request, and the ViewState entry carries
            // it to later postbacks. Example: the first request reads false, binds, and sets both;
            // a postback then finds true in ViewState and skips binding.
            return _isAutoBound || (o != null && (Boolean)o);
        }
        set {
            _isAutoBound = value;
            ViewState["IsAutoBound"] = value;
        }
    }
    public Boolean IgnoreSelectedValueNoItems {
        get {
            return _ignoreSelectedValueNoItems;
        }
        set {
            _ignoreSelectedValueNoItems = value;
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
        if (showProgressOnClick) {
            // Runs on selection change rather than click, and calls showWait rather than
            // top.ShowProgress.
            Attributes.Add("onchange", "showWait();");
        }
        base.CreateChildControls();
    }
}
