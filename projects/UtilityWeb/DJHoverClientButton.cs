/*
 * Client-side image that runs a script on click, shows a pointer cursor, and swaps to a highlight
 * image from the hl subfolder on hover.
 */
namespace UtilityWeb;
using System;
using System.Web.UI.HtmlControls;


public class DJHoverClientButton : HtmlImage {
    private string _clientSideClickFunction;
    private Boolean showProgressOnClick;

    public string ClientSideClickFunction {
        get {
            return _clientSideClickFunction;
        }
        set {
            _clientSideClickFunction = value;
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
        if (!string.IsNullOrEmpty(_clientSideClickFunction)) {
            // Progress is shown only together with a click function. Example: f() with progress
            // gives top.ShowProgress();f();
            if (ShowProgressOnClick) {
                this.Attributes.Add("onclick", string.Format("top.ShowProgress();{0};", _clientSideClickFunction));
            } else {
                this.Attributes.Add("onclick", _clientSideClickFunction);
            }
        }
        this.Style["cursor"] = "pointer";

        // Src needs a slash. Example: ~/img/go.png hovers to ~/img/hl/go.png, and both are
        // resolved to client URLs.
        string fName = Src.Substring(Src.LastIndexOf('/') + 1);
        string fPath = Src.Substring(0, Src.LastIndexOf('/'));
        this.Attributes["onmouseover"] = string.Format("this.src='{0}'", this.ResolveClientUrl(fPath + "/hl/" + fName));
        this.Attributes["onmouseout"] = string.Format("this.src='{0}'", this.ResolveClientUrl(Src));
        base.CreateChildControls();
    }
}
