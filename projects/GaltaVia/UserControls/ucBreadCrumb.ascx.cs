/*
 * Renders a breadcrumb trail of up to four levels (file, cash letter, bundle, item) from a
 * BreadCrumb object, and turns clicks on its links into BrowseEventArgs raised to the parent.
 * Setup fills in each level's link text and CommandArgument ID and hides the panel of any level
 * without a name. It then disables the deepest shown level so that link cannot post back, while
 * the shallower links stay active. Navigate_Click maps the clicked link's CommandName to the
 * browse action for the level below and passes the link's ID and text through NotifyParent.
 * NotifyParent does nothing when no handler is attached.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using GaltaVia;

public partial class UserControls_ucBreadCrumb : System.Web.UI.UserControl
{
    #region CustomEvents
    public delegate void BrowseEventHandler(Object sender, BrowseEventArgs BEA);
    public event BrowseEventHandler NotifyParentHandler;
    #endregion
    #region CustomMethods

    /// <summary>
    /// Raises NotifyParentHandler with the three-argument BrowseEventArgs; with no subscriber the
    /// notification is dropped.
    /// </summary>
    void NotifyParent(BrowseEventArgs.BrowseAction Action, Int32 ItemID, String ItemName)
    {
        if (NotifyParentHandler != null)
        {
            BrowseEventArgs EventArgs = new BrowseEventArgs(Action, ItemID, ItemName);
            NotifyParentHandler(this, EventArgs);
        }
    }
    #endregion

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    #endregion

    #region Methods

    /// <summary>
    /// crumb must not be null, since every branch reads it; a level counts as present whenever its
    /// name is non-null, so an empty string still shows an empty link.
    /// </summary>
    public void Setup(BreadCrumb crumb)
    {
        // Setup File path
        if (crumb.FileName != null)
        {
            hylBCFile.CommandArgument = crumb.FileID.ToString();
            ShowFileLink(crumb.FileName);
        }
        else
        {
            pnlFile.Visible = false;
        }

        // Set CashLetter path
        if (crumb.CashLetterName != null)
        {
            hylBCCashLetter.CommandArgument = crumb.CashLetterID.ToString();
            ShowCashLetterLink(crumb.CashLetterName);
        }
        else
        {
            pnlCashLetter.Visible = false;
        }

        // Set Bundle path
        if (crumb.BundleName != null)
        {
            hylBCBundle.CommandArgument = crumb.BundleID.ToString();
            ShowBundleLink(crumb.BundleName);
        }
        else
        {
            pnlBundle.Visible = false;
        }
        // Set Item path
        if (crumb.ItemName != null)
        {
            hylBCItem.CommandArgument = crumb.ItemID.ToString();
            ShowItemLink(crumb.ItemName);
        }
        else
        {
            pnlItem.Visible = false;
        }
        // Resets the three upper links to enabled first, so that only the cascade below decides
        // which one is disabled.
        hylBCFile.Attributes.Remove("onclick");
        hylBCFile.CssClass = "EnabledLinkButton";
        hylBCCashLetter.Attributes.Remove("onclick");
        hylBCCashLetter.CssClass = "EnabledLinkButton";
        hylBCBundle.Attributes.Remove("onclick");
        hylBCBundle.CssClass = "EnabledLinkButton";


        // Walks from the deepest level to the shallowest and disables the first visible one.
        // Example: File and CashLetter names set, Bundle and Item null: the item and bundle links
        // get showWait(), the cash letter link gets return false and DisabledLinkButton, and the
        // file link stays enabled. If no level is visible, the file link is disabled.
        if (pnlItem.Visible)
        {
            hylBCItem.Attributes["onclick"] = "return false;";
            hylBCItem.CssClass = "DisabledLinkButton";
        }
        else
        {
            hylBCItem.Attributes.Add("onclick", "showWait();");
            if (pnlBundle.Visible)
            {
                hylBCBundle.Attributes["onclick"] = "return false;";
                hylBCBundle.CssClass = "DisabledLinkButton";
            }
            else
            {
                hylBCBundle.Attributes.Add("onclick", "showWait();");
                if (pnlCashLetter.Visible)
                {
                    hylBCCashLetter.Attributes["onclick"] = "return false;";
                    hylBCCashLetter.CssClass = "DisabledLinkButton";
                }
                else
                {
                    hylBCCashLetter.Attributes.Add("onclick", "showWait();");
                    hylBCFile.Attributes["onclick"] = "return false;";
                    hylBCFile.CssClass = "DisabledLinkButton";
                }

            }
        }
        

        // Must stay after the check above. An item name still makes the item the disabled deepest
        // level, leaving bundle, cash letter and file enabled, even though the item panel is then
        // hidden.
        pnlItem.Visible = false;  // never show item breadcrumb
    }
    protected void ShowFileLink(String FileName)
    {
        pnlFile.Visible = true;
        hylBCFile.Text = FileName;
    }
    protected void ShowCashLetterLink(String CashLetterName)
    {
        pnlCashLetter.Visible = true;
        hylBCCashLetter.Text = CashLetterName;

    }
    protected void ShowBundleLink(String BundleName)
    {
        pnlBundle.Visible = true;
        hylBCBundle.Text = BundleName;
    }

    protected void ShowItemLink(String ItemName)
    {
        pnlItem.Visible = true;
        hylBCItem.Text = ItemName;
    }



    /// <summary>
    /// sender must be a LinkButton, and CommandArgument goes through Convert.ToInt32, so
    /// non-numeric text throws FormatException. Example: NavToFile with argument "12" asks the
    /// parent to show cash letters for ID 12. An unknown CommandName raises nothing.
    /// </summary>
    protected void Navigate_Click(Object sender, EventArgs e)
    {
        LinkButton hyl = (LinkButton)sender;

        switch (hyl.CommandName)
        {
            case "NavToFile":
                NotifyParent(BrowseEventArgs.BrowseAction.ShowCashLetters, Convert.ToInt32(hyl.CommandArgument), hyl.Text);
                break;
            case "NavToCashLetter":
                NotifyParent(BrowseEventArgs.BrowseAction.ShowBundles, Convert.ToInt32(hyl.CommandArgument), hyl.Text);
                break;
            case "NavToBundle":
                NotifyParent(BrowseEventArgs.BrowseAction.ShowItems, Convert.ToInt32(hyl.CommandArgument), hyl.Text);
                break;
            case "NavToSource":
                NotifyParent(BrowseEventArgs.BrowseAction.ShowFiles, Convert.ToInt32(hyl.CommandArgument), hyl.Text);
                break;
        }
    }
    #endregion
}
