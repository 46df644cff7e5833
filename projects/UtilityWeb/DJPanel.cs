/*
 * Collapsible panel whose header and footer bars show or hide up to two other Panel controls,
 * named by ID in the same naming container. OnInit builds the header (help icon, title, toggle
 * area), the footer and two hidden fields, and wires client handlers. OnLoad sets each target's
 * display, from its initial setting on the first request or from the hidden field posted back
 * afterwards, and redraws the toggle as collapsed or expanded. Startup scripts register the panel
 * and its targets in client-side status lists.
 */
namespace UtilityWeb;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class DJPanel : Panel {
    /// <summary>
    /// Header bar holding the title span and toggle area; its ClientID also prefixes the ids of the
    /// toggle markup.
    /// </summary>
    private HtmlGenericControl pnlHeader;
    private HtmlGenericControl pnlFooter;
    private HtmlGenericControl divHeaderToggle;
    private HtmlGenericControl spanHeaderTitle;
    /// <summary>
    /// Hidden fields that carry the display value of panel one and panel two across postbacks;
    /// after a postback an empty value means hidden.
    /// </summary>
    private HiddenField inpOne;
    private HiddenField inpTwo;

    /// <summary>
    /// ID of the first target panel, looked up in this control's naming container; empty means no
    /// first target.
    /// </summary>
    private string panelOneID = string.Empty;
    /// <summary>
    /// Panel one starts shown and panel two hidden unless these are changed.
    /// </summary>
    private Boolean panelOneInitialDisplay = true;
    private string panelTwoID = string.Empty;
    private Boolean panelTwoInitialDisplay = false;
    /// <summary>
    /// False locks the panel: it gets the Locked CSS classes, no toggle handlers, and no toggle
    /// text after a postback.
    /// </summary>
    private Boolean userCanToggle = true;
    private Boolean helpEnabled = true;
    /// <summary>
    /// Header title, also used to name the client ScrollTo function once its spaces are removed.
    /// </summary>
    private string _text;

    public string PanelOneID {
        get {
            return this.panelOneID;
        }
        set {
            this.panelOneID = value;
        }
    }
    public Boolean PanelOneInitialDisplay {
        get {
            return this.panelOneInitialDisplay;
        }
        set {
            this.panelOneInitialDisplay = value;
        }
    }
    public string PanelTwoID {
        get {
            return panelTwoID;
        }
        set {
            panelTwoID = value;
        }
    }
    public Boolean PanelTwoInitialDisplay {
        get {
            return panelTwoInitialDisplay;
        }
        set {
            panelTwoInitialDisplay = value;
        }
    }
    public Boolean UserCanToggle {
        get {
            return userCanToggle;
        }
        set {
            userCanToggle = value;
        }
    }
    public Boolean HelpEnabled {
        get {
            return helpEnabled;
        }
        set {
            helpEnabled = value;
        }
    }
    public string Text {
        get {
            return _text;
        }
        set {
            _text = value;
        }
    }
    /// <summary>
    /// Reads and writes the header's title attribute, so it works only once OnInit has built the
    /// header.
    /// </summary>
    public override string ToolTip {
        get {
            return pnlHeader.Attributes["Title"] ?? string.Empty;
        }
        set {
            pnlHeader.Attributes["Title"] = value;
        }
    }

    /// <summary>
    /// Builds every child during Init, so the hidden fields exist when posted values are loaded
    /// before OnLoad reads them.
    /// </summary>
    protected override void OnInit(EventArgs e) {
        this.Attributes["class"] = "Panel";

        //Create the help icon
        string imgHelpSrc = Page.ResolveClientUrl("~/Images/UtilityWeb/btnHelpSml.png");
        // The help icon swaps between its normal and highlight images on hover.
        string imgHelpHLSrc = Page.ResolveClientUrl("~/Images/UtilityWeb/btnHelpSmlHL.png");
        HtmlImage imgHelp = new HtmlImage();
        imgHelp.Src = imgHelpSrc;
        imgHelp.Height = 15;
        imgHelp.Width = 15;
        imgHelp.Attributes["class"] = "ImageButton";
        imgHelp.Attributes["onmouseover"] = string.Format("this.src='{0}'", imgHelpHLSrc);
        imgHelp.Attributes["onmouseout"] = string.Format("this.src='{0}'", imgHelpSrc);
        // The icon id is btnHelp plus this panel's ID, e.g. btnHelpContacts.
        imgHelp.ID = string.Format("btnHelp{0}", this.ID);

        //Create the span title
        Literal title = new Literal();
        // Text is read once here, so changing it after Init does not change the shown title.
        title.Text = "&nbsp;" + _text;
        spanHeaderTitle = new HtmlGenericControl();
        spanHeaderTitle.TagName = "span";
        spanHeaderTitle.Attributes["class"] = "PanelHeaderTitle";
        spanHeaderTitle.Controls.Add(imgHelp);
        spanHeaderTitle.Controls.Add(title);

        //Create the header container
        pnlHeader = new HtmlGenericControl();
        pnlHeader.TagName = "div";
        pnlHeader.Attributes["class"] = (userCanToggle) ? "PanelHeader" : "PanelHeaderLocked";
        pnlHeader.ID = string.Format("{0}Header", this.ID);

        //Create a footer panel for the user to toggle on
        pnlFooter = new HtmlGenericControl();
        pnlFooter.TagName = "div";
        pnlFooter.Attributes["class"] = (userCanToggle) ? "PanelFooter" : "PanelFooterLocked";
        pnlFooter.ID = string.Format("{0}Footer", this.ID);

        //Create a span to display the header toggle text
        divHeaderToggle = new HtmlGenericControl();
        divHeaderToggle.TagName = "span";
        divHeaderToggle.Attributes["class"] = "PanelHeaderToggle";

        //Create hidden fields that store the current status of the inner panels displays
        inpOne = new HiddenField();
        // These IDs must be unique in the naming container. Panel is not a naming container,
        // so each ID includes this panel's ID.
        inpOne.ID = string.Format("inpOne{0}", this.ID);
        inpTwo = new HiddenField();
        inpTwo.ID = string.Format("inpTwo{0}", this.ID);

        //Add header toggle event handlers
        if (userCanToggle) {
            // All handler arguments are client ids. ResolveControlName prefixes the naming
            // container's ClientID, e.g. ctl00_Main plus pnlA gives ctl00_Main_pnlA.
            this.Attributes["onmouseover"] = string.Format("HLPanel('{0}','{1}','{2}')", this.ClientID, ResolveControlName(pnlHeader.ClientID), ResolveControlName(pnlFooter.ClientID));
            this.Attributes["onmouseout"] = string.Format("UnHLPanel('{0}','{1}','{2}')", this.ClientID, ResolveControlName(pnlHeader.ClientID), ResolveControlName(pnlFooter.ClientID));
            // Header and footer share one handler. An empty string stands for a target that is not
            // configured, and that target's hidden field id is dropped with it.
            string toggle = string.Format("TogglePanel('{0}','{1}','{2}','{3}','{4}','{5}','{6}');",
                                          this.ClientID,
                                          ResolveControlName(pnlHeader.ClientID),
                                          ResolveControlName(pnlFooter.ClientID),
                                          string.IsNullOrEmpty(PanelOneID) ? "" : ResolveControlName(PanelOneID),
                                          string.IsNullOrEmpty(PanelOneID) ? "" : ResolveControlName(inpOne.ClientID),
                                          string.IsNullOrEmpty(PanelTwoID) ? "" : ResolveControlName(PanelTwoID),
                                          string.IsNullOrEmpty(PanelTwoID) ? "" : ResolveControlName(inpTwo.ClientID));
            pnlHeader.Attributes["onclick"] = toggle;
            pnlFooter.Attributes["onclick"] = toggle;
        }

        //Combine the toggle controls
        pnlHeader.Controls.Add(spanHeaderTitle);
        pnlHeader.Controls.Add(divHeaderToggle);

        //Insert the header contains at the first position in the panel control
        this.Controls.AddAt(0, pnlHeader);
        this.Controls.AddAt(0, inpTwo);
        this.Controls.AddAt(0, inpOne);

        //Add the footer panel
        this.Controls.Add(pnlFooter);

        base.CreateChildControls();
        base.OnInit(e);
    }

    protected override void OnLoad(EventArgs e) {
        // First request: register the panel, apply the initial displays, and draw the collapsed
        // toggle.
        if (!this.Page.IsPostBack) {
            //Register the panel status list entry
            RegisterPanelStatusList();

            //Set the initial display mode for panels
            SetDisplayValues();

            //Set the initial panel header/footer states
            if (userCanToggle) {
                // The span and arrow ids derive from the header's ClientID, giving ids such as
                // HeaderTitle and HeaderToggle appended to it.
                divHeaderToggle.InnerHtml = string.Format("<span id=\"{0}HeaderTitle\">Show Details</span>&nbsp;{1}",
                                                          pnlHeader.ClientID,
                                                          string.Format("<img id=\"{0}HeaderToggle\" src=\"{1}\" align=\"absmiddle\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" class=\"PanelToggle\"/>", pnlHeader.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowDownGrey.png")));
                // The footer holds only a light down arrow, whose id is the footer's ClientID plus
                // Toggle.
                pnlFooter.InnerHtml = string.Format("<img id=\"{0}Toggle\" src=\"{1}\" align=\"top\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" />", pnlFooter.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowDownGreyLight.png"));
            }
        } else {
            //Start from the collapsed appearance; expanded panels override it below
            pnlHeader.Attributes["class"] = (userCanToggle) ? "PanelHeader" : "PanelHeaderLocked";
            pnlFooter.Attributes["class"] = (userCanToggle) ? "PanelFooter" : "PanelFooterLocked";
            if (userCanToggle) {
                divHeaderToggle.InnerHtml = string.Format("<span id=\"{0}HeaderTitle\">Show Details</span>&nbsp;{1}",
                                                          pnlHeader.ClientID,
                                                          string.Format("<img id=\"{0}HeaderToggle\" src=\"{1}\" align=\"absmiddle\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" class=\"PanelToggle\"/>", pnlHeader.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowDownGrey.png")));
                pnlFooter.InnerHtml = string.Format("<img id=\"{0}Toggle\" src=\"{1}\" align=\"top\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" />", pnlFooter.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowDownGreyLight.png"));
            } else {
                divHeaderToggle.InnerHtml = string.Empty;
            }
            //Save the sub panel display state
            Panel thePanel = null;
            // Unlike SetDisplayValues, a missing target is skipped here instead of throwing.
            thePanel = this.NamingContainer.FindControl(this.PanelOneID) as Panel;
            if (thePanel != null) {
                // The posted hidden value becomes the display style; an empty value hides the
                // panel whatever its initial setting.
                thePanel.Style["display"] = (string.IsNullOrEmpty(inpOne.Value)) ? "none" : inpOne.Value;
                // Registered again on each postback, since a startup script is emitted only in the
                // response of the request that registers it.
                RegisterControlStatusList(this.PanelOneID, inpOne.ClientID, this.PanelOneInitialDisplay);
                // Only a panel open against its initial setting marks the header expanded; a panel
                // shown by default keeps the collapsed look. Example: initial false and posted
                // block give Hide Details with up arrows.
                if (thePanel.Style["display"] == "block" && !this.PanelOneInitialDisplay) {
                    pnlHeader.Attributes["class"] = "PanelHeaderExpanded";
                    pnlFooter.Attributes["class"] = "PanelFooterExpanded";
                    divHeaderToggle.InnerHtml = string.Format("<span id=\"{0}HeaderTitle\">Hide Details</span>&nbsp;{1}",
                                                              pnlHeader.ClientID,
                                                              string.Format("<img id=\"{0}HeaderToggle\" src=\"{1}\" align=\"absmiddle\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" class=\"PanelToggle\"/>", pnlHeader.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowUpGrey.png")));
                    pnlFooter.InnerHtml = string.Format("<img id=\"{0}Toggle\" src=\"{1}\" align=\"top\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" />", pnlFooter.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowUpGreyLight.png"));
                }
            }

            // The second target repeats the same steps; if both qualify, both write identical
            // classes and markup.
            thePanel = this.NamingContainer.FindControl(this.PanelTwoID) as Panel;
            if (thePanel != null) {
                thePanel.Style["display"] = (string.IsNullOrEmpty(inpTwo.Value)) ? "none" : inpTwo.Value;
                RegisterControlStatusList(this.PanelTwoID, inpTwo.ClientID, this.PanelTwoInitialDisplay);
                if (thePanel.Style["display"] == "block" && !this.PanelTwoInitialDisplay) {
                    pnlHeader.Attributes["class"] = "PanelHeaderExpanded";
                    pnlFooter.Attributes["class"] = "PanelFooterExpanded";
                    divHeaderToggle.InnerHtml = string.Format("<span id=\"{0}HeaderTitle\">Hide Details</span>&nbsp;{1}",
                                                              pnlHeader.ClientID,
                                                              string.Format("<img id=\"{0}HeaderToggle\" src=\"{1}\" align=\"absmiddle\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" class=\"PanelToggle\"/>", pnlHeader.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowUpGrey.png")));
                    pnlFooter.InnerHtml = string.Format("<img id=\"{0}Toggle\" src=\"{1}\" align=\"top\" height=\"7\" width=\"16\" vspace=\"0\" border=\"0\" />", pnlFooter.ClientID, Page.ResolveClientUrl("~/Images/UtilityWeb/btnFooterArrowUpGreyLight.png"));
                }
            }
        }
        // Appended on every request, after any toggle markup. It defines ScrollTo plus the Text
        // with spaces removed (Contact Info gives ScrollToContactInfo), which calls ScrollToPanel
        // with the ids and a lowercase true or false lock flag.
        divHeaderToggle.InnerHtml += string.Format("<script language=\"javascript\">\nfunction ScrollTo{0}() {{\n{1}\n}}\n</script>",
                                                    this.Text.Replace(" ", ""),
                                                    string.Format("ScrollToPanel('{0}','{1}','{2}','{3}','{4}','{5}','{6}', {7});",
                                                                  this.ClientID,
                                                                  pnlHeader.ClientID,
                                                                  pnlFooter.ClientID,
                                                                  string.IsNullOrEmpty(PanelOneID) ? "" : ResolveControlName(PanelOneID),
                                                                  string.IsNullOrEmpty(PanelOneID) ? "" : inpOne.ClientID,
                                                                  string.IsNullOrEmpty(PanelTwoID) ? "" : ResolveControlName(PanelTwoID),
                                                                  string.IsNullOrEmpty(PanelTwoID) ? "" : inpTwo.ClientID,
                                                                  userCanToggle.ToString().ToLower()));
        base.OnLoad(e);
    }

    protected override void OnPreRender(EventArgs e) {
        base.OnPreRender(e);
    }

    /// <summary>
    /// Runs only on the first request. A non-empty hidden value wins; otherwise the initial setting
    /// gives block or none. A configured ID that does not find a Panel throws
    /// InvalidOperationException.
    /// </summary>
    private void SetDisplayValues() {
        string display = string.Empty;

        if (this.PanelOneID.Length > 0) {
            display = inpOne.Value;
            if (display.Length == 0) {
                if (this.PanelOneInitialDisplay) {
                    display = "block";
                }
                if (!this.PanelOneInitialDisplay) {
                    display = "none";
                }
            }
            // FindControl searches only the naming container, so the target must sit in the same
            // container as this panel.
            Panel thePanel = this.NamingContainer.FindControl(PanelOneID) as Panel;
            if (thePanel == null)
                throw new InvalidOperationException("Panel1ID does not point to an ASP:Panel control.");
            thePanel.Style["display"] = display;
            RegisterControlStatusList(this.PanelOneID, inpOne.ClientID, this.PanelOneInitialDisplay);
        }
        if (this.PanelTwoID.Length > 0) {
            display = inpTwo.Value;
            if (display.Length == 0) {
                if (this.PanelTwoInitialDisplay) {
                    display = "block";
                }
                if (!this.PanelTwoInitialDisplay) {
                    display = "none";
                }
            }
            Panel thePanel = this.NamingContainer.FindControl(this.PanelTwoID) as Panel;
            if (thePanel == null)
                throw new InvalidOperationException("Pandel2ID does not point to an ASP:Panel control.");
            thePanel.Style["display"] = display;
            RegisterControlStatusList(this.PanelTwoID, inpTwo.ClientID, this.PanelTwoInitialDisplay);
        }
    }

    /// <summary>
    /// Builds the client id a control would have directly under this naming container by joining
    /// the two with an underscore.
    /// </summary>
    private string ResolveControlName(string controlID) {
        return this.NamingContainer.ClientID + "_" + controlID;
    }

    private string ResolveFormKey(string FormControlID) {
        return ResolveControlName(FormControlID).Replace("_", "$");
    }

    /// <summary>
    /// Marks this panel Collapsed or Locked in the client PanelStatusList; keying by ClientID lets
    /// each panel register only once per request.
    /// </summary>
    private void RegisterPanelStatusList() {
        string sAddCode = (this.userCanToggle) ? "Collapsed" : "Locked";
        Page.ClientScript.RegisterStartupScript(this.Page.GetType(),
                                                string.Format("PanelListAdd{0}", this.ClientID),
                                                string.Format("PanelStatusList[\"{0}\"] = \"{1}\";\n", this.ClientID, sAddCode), true);
    }

    /// <summary>
    /// Adds a PanelStatus entry (panel id, hidden field id, initial display, can toggle) to
    /// ControlStatusList. The booleans are lowercased into JavaScript literals, and keying by
    /// target panel lets each target register only once per request.
    /// </summary>
    private void RegisterControlStatusList(string PanelID, string InputID, Boolean InitialDisplay) {
        this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(),
                                              string.Format("ControlListAdd{0}", ResolveControlName(PanelID)),
                                              string.Format("ControlStatusList[ControlStatusList.length] = new PanelStatus('{0}','{1}',{2},{3});\n", ResolveControlName(PanelID), InputID, InitialDisplay.ToString().ToLower(), this.userCanToggle.ToString().ToLower()), true);
    }
}
