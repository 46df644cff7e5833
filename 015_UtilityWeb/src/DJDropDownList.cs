namespace UtilityWeb;
using System;
using System.Web.UI.WebControls;

/// <summary>
/// Unlike the other lists here, none of these settings are kept in ViewState.
/// </summary>
public class DJDropDownList : DropDownList {
    private string _data;
    private Boolean autoDataBind;
    private Boolean _isAutoBound;
    private Boolean _ignoreSelectedValueNoItems;
    private Boolean showProgressOnClick;

    /// <summary>
    /// A plain field, so the value is lost between requests.
    /// </summary>
    public string Data {
        get {
            return _data;
        }
        set {
            _data = value;
        }
    }

    protected override void OnLoad(EventArgs e) {
        // IsAutoBound is a plain field that resets on each request, so AutoDataBind rebinds on
        // postbacks too.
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
            return _isAutoBound;
        }
        set {
            _isAutoBound = value;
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
            // Fires on change and calls showWait() rather than top.ShowProgress().
            Attributes.Add("onchange", "showWait();");
        }
        base.CreateChildControls();
    }
}
