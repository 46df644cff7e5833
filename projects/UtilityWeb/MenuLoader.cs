/*
 * Fills an ASP.NET Menu with top-level items and marks an item selected when its URL segments
 * match the current request path. Items either navigate by URL or, when IsPostbackMenu is set
 * before loading, carry the URL in Value for postback handling. MenuSelector reapplies selection
 * to existing items using whichever field holds the URL.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace UtilityWeb
{
  public class MenuLoader
  {
    private int numlevels = 1;
    private bool isPostbackMenu = false;
    private Menu menu;

    public MenuLoader(Menu menu)
    {
      this.menu = menu;
    }

    public int NumLevels
    {
      get { return numlevels; }
      set { numlevels = value; }
    }

    public bool IsPostbackMenu
    {
      get { return isPostbackMenu; }
      set { isPostbackMenu = value; }
    }

    public void SetMenuSeparator(string separatorBtmImageUrl)
    {
      menu.StaticBottomSeparatorImageUrl = separatorBtmImageUrl;
    }

    public void SetMenuTopImage(string imagePath)
    {
      menu.StaticTopSeparatorImageUrl = imagePath;
    }

    public void LoadItem(string navigateText, string navigateUrl)
    {
      LoadItem(navigateText, navigateUrl, string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public void LoadItem(string navigateText, string navigateUrl, string queryString)
    {
      LoadItem(navigateText, navigateUrl, queryString, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// The query string is appended with "?", but selection below uses navigateUrl alone.
    /// </summary>
    public void LoadItem(string navigateText, string navigateUrl, string queryString, string toolTip, string imageURL, string separatorBtmImageUrl)
    {
      var menuItem = new MenuItem();

      menuItem.Text = navigateText;

      if (isPostbackMenu)
      {
        menuItem.Value = navigateUrl;
        if (!string.IsNullOrEmpty(queryString)) menuItem.Value += "?" + queryString;
      }

      else
      {
        menuItem.NavigateUrl = navigateUrl;
        if (!string.IsNullOrEmpty(queryString)) menuItem.NavigateUrl += "?" + queryString;
      }

      if (!string.IsNullOrEmpty(toolTip))
        menuItem.ToolTip = toolTip;

      if (!string.IsNullOrEmpty(imageURL))
        menuItem.ImageUrl = imageURL;

      if (!string.IsNullOrEmpty(separatorBtmImageUrl))
      {
        // "none" maps to a blank separator image.
        if (separatorBtmImageUrl == "none")
          menuItem.SeparatorImageUrl = "~/Images/SubMenuSeparatorBlank.gif";
        else
          menuItem.SeparatorImageUrl = separatorBtmImageUrl;
      }

      menuItem.Selected = MenuItemSelected(navigateUrl);

      menu.Items.Add(menuItem);
    }

    public void MenuSelector()
    {
      foreach (MenuItem mi in menu.Items)
      {
        // Reads the same field LoadItem stored the URL in, which depends on IsPostbackMenu
        // matching the setting used at load time.
        var val = IsPostbackMenu ? mi.Value : mi.NavigateUrl;
        mi.Selected = MenuItemSelected(val);
      }
    }

    /// <summary>
    /// Splits the URL on '_' and drops the extension from the last part; selected is overwritten on
    /// each pass, so the result is whether the request path contains the part at index
    /// min(NumLevels, parts - 1). Example: "Admin_Users.aspx" gives "Admin" and "Users"; with
    /// NumLevels 1 it returns whether the path contains "Users".
    /// </summary>
    private bool MenuItemSelected(string navUrl)
    {
      var pageName = navUrl.Split('_');
      var NavLevelPage = pageName.Length - 1;
      pageName[NavLevelPage] = pageName[NavLevelPage].Split('.')[0];
      var selected = false;
      for (var i = 0; i <= numlevels && i <= NavLevelPage; i++)
      {
        if (HttpContext.Current.Request.Path.Contains(pageName[i]))
          selected = true;
        else
          selected = false;
      }
      return selected;
    }
  }
}
