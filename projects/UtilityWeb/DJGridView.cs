/*
 * Extends GridView with an image-and-dropdown pager, header styling that shows the sort state, a
 * sort kept in session, a whole-grid edit mode and client-side hover and selection hooks. The
 * added settings live in plain fields, except LoadDataEmpty, which is kept in ViewState so it
 * survives postbacks. OnRowCreated styles headers, hides placeholder rows, disables commands while
 * a row is edited and writes attributes read by page script functions (MouseEnter, MouseLeave,
 * MouseDown, ConfirmDelete). In FullEditMode, CreateRow builds rows in edit state, and Save pushes
 * every row through UpdateRow before a page or page-size change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace UtilityWeb
{
  public class DJGridView : GridView
  {
    private string onManualSortClientFunction;
    public string OnManualSortClientFunction
    {
      get { return onManualSortClientFunction; }
      set { onManualSortClientFunction = value; }
    }
    /// <summary>
    /// Hover colors are sent to the client as HTML color strings through ColorTranslator.ToHtml in
    /// the MouseEnter call.
    /// </summary>
    private Color _MouseOverColor = Color.FromArgb(201, 225, 238);
    public Color MouseOverColor
    {
      get { return _MouseOverColor; }
      set { _MouseOverColor = value; }
    }

    private Color _TextOverColor = Color.Black;
    public Color TextOverColor
    {
      get { return _TextOverColor; }
      set { _TextOverColor = value; }
    }

    private Color _SelectedRowColor = Color.LightBlue;
    public Color SelectedRowColor
    {
      get { return _SelectedRowColor; }
      set { _SelectedRowColor = value; }
    }

    private Color _SelectedRowTextColor = Color.Black;
    public Color SelectedRowTextColor
    {
      get { return _SelectedRowTextColor; }
      set { _SelectedRowTextColor = value; }
    }

    /// <summary>
    /// When true, data rows get a pointer cursor, and neither data rows nor the footer get a
    /// MouseDown handler.
    /// </summary>
    private bool _selectionMode = false;
    public bool SelectionMode
    {
      get { return _selectionMode; }
      set { _selectionMode = value; }
    }

    /// <summary>
    /// Blocks the edit-state rows of FullEditMode in CreateRow and the footer focus in
    /// OnRowDataBound.
    /// </summary>
    private bool _readOnly = false;
    public bool ReadOnly
    {
      get { return _readOnly; }
      set { _readOnly = value; }
    }

    protected override void OnLoad(EventArgs e)
    {
      // Applies the default sort only when no sort is active yet, and always ascending here;
      // DefaultSortDirection is not read by this step.
      if (!string.IsNullOrEmpty(DefaultSortExpression) && string.IsNullOrEmpty(SortExpression))
        Sort(DefaultSortExpression, SortDirection.Ascending);
      base.OnLoad(e);
    }

    private string _defaultSortExpression = string.Empty;
    public string DefaultSortExpression
    {
      get { return _defaultSortExpression; }
      set { _defaultSortExpression = value; }
    }

    /// <summary>
    /// Cache for the ViewState value; null means it has not been read yet in this request.
    /// </summary>
    private bool? _loadDataEmpty;
    public bool LoadDataEmpty
    {
      get
      {
        if (!_loadDataEmpty.HasValue)
        {
          // On first read with nothing stored, false is both cached and written to ViewState.
          if (ViewState["LoadDataEmpty"] == null)
          {
            _loadDataEmpty = false;
            ViewState["LoadDataEmpty"] = _loadDataEmpty.Value;
          }

          else
            _loadDataEmpty = (bool)ViewState["LoadDataEmpty"];
        }

        return _loadDataEmpty.Value;
      }
      set
      {
        _loadDataEmpty = value;
        ViewState["LoadDataEmpty"] = _loadDataEmpty.Value;
      }
    }

    /// <summary>
    /// Only read when PersistSortExpression seeds the session value.
    /// </summary>
    private string _defaultSortDirection = "ASC";
    public string DefaultSortDirection
    {
      get { return _defaultSortDirection; }
      set { _defaultSortDirection = value; }
    }

    bool _persistSortExpression = false;
    public bool PersistSortExpression
    {
      get { return _persistSortExpression; }
      set {
        _persistSortExpression = value;
        // Seeds the unprefixed session key once, as "expression direction", e.g. "Name ASC"; needs
        // a current HttpContext with session state.
        if(_persistSortExpression && HttpContext.Current.Session["CurrentSortExpression"] == null)
        {
          HttpContext.Current.Session["CurrentSortExpression"] = string.Format("{0} {1}", DefaultSortExpression,DefaultSortDirection);
        }
      }
    }

    /// <summary>
    /// Turns the "Lines:" page-size dropdown in the pager on or off.
    /// </summary>
    private bool _showPageSize = true; 
    public bool ShowPageSize
    {
      get { return _showPageSize; }
      set { _showPageSize = value; }
    }

    int _tableWidth = 0;
    public int TableWidth
    {
      get { return _tableWidth; }
      set { _tableWidth = value; }
    }

    /// <summary>
    /// Replaces the default pager with one centered cell: First and Prev image buttons, a page
    /// dropdown, Next and Last buttons and an optional page-size dropdown. The buttons use
    /// GridView's built-in "Page" command with First/Prev/Next/Last arguments, so the base class
    /// does the paging; images come from web resources embedded in this assembly.
    /// </summary>
    protected override void InitializePager(GridViewRow row, int columnSpan, PagedDataSource pagedDataSource)
    {
      TableCell pagerCell = new TableCell();
      pagerCell.ColumnSpan = columnSpan;
      pagerCell.HorizontalAlign = HorizontalAlign.Center;
      ImageButton imgPrevPage;
      ImageButton imgNextPage;
      //First Page!
      imgPrevPage = new ImageButton();
      imgPrevPage.CommandName = System.Web.UI.WebControls.DataControlCommands.PageCommandName; //"Page";
      imgPrevPage.CommandArgument = "First";
      // On page 0, First and Prev are disabled and show the "_off" image.
      if (PageIndex > 0)
      {
        imgPrevPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_first.gif");
      }
      else
      {
        imgPrevPage.Enabled = false;
        imgPrevPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_first_off.gif");
      }
      pagerCell.Controls.Add(imgPrevPage);
      //Previous Page!
      imgPrevPage = new ImageButton();
      imgPrevPage.CommandName = System.Web.UI.WebControls.DataControlCommands.PageCommandName;
      imgPrevPage.CommandArgument = "Prev";

      if (PageIndex > 0)
      {
        imgPrevPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_prev.gif");
      }
      else
      {
        imgPrevPage.Enabled = false;
        imgPrevPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_prev_off.gif");
      }
      pagerCell.Controls.Add(imgPrevPage);
      //Now other pages!
      DropDownList ddl = new DropDownList();

      // One item per page, e.g. PageCount 3 gives "1 of 3" to "3 of 3" with values "1" to "3".
      for (int i = 1; i <= PageCount; i++)
      {
        ddl.Items.Add(new ListItem(string.Format("{0} of {1}", i, PageCount), i.ToString()));
      }

      ddl.SelectedValue = (PageIndex+1).ToString();
      ddl.ControlStyle.CssClass = "GVPager";
      ddl.AutoPostBack = true;
      // Items start at page 1 with no gaps, so the zero-based SelectedIndex equals the target
      // PageIndex.
      ddl.SelectedIndexChanged += (sender, e) => {
        PageIndex = ((DropDownList)sender).SelectedIndex;
        OnPageIndexChanged(new EventArgs());
      };
      pagerCell.Controls.Add(ddl);
      //Next Page!
      imgNextPage = new ImageButton();
      imgNextPage.CommandName = System.Web.UI.WebControls.DataControlCommands.PageCommandName;
      imgNextPage.CommandArgument = "Next";
      // On the last page Next and Last are disabled, e.g. PageIndex 2 with PageCount 3 gives 3 <
      // 3, which is false.
      if (PageIndex + 1 < PageCount)
        imgNextPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_next.gif");
      else
      {
        imgNextPage.Enabled = false;
        imgNextPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_next_off.gif");
      }
      pagerCell.Controls.Add(imgNextPage);
      //Last Page!
      imgNextPage = new ImageButton();
      imgNextPage.CommandName = System.Web.UI.WebControls.DataControlCommands.PageCommandName;
      imgNextPage.CommandArgument = "Last";
      if (PageIndex + 1 < PageCount)
        imgNextPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_last.gif");
      else
      {
        imgNextPage.Enabled = false;
        imgNextPage.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "UtilityWeb.Resources.page_last_off.gif");
      }
      pagerCell.Controls.Add(imgNextPage);
      //Now the page size
      if (ShowPageSize)
      {
        Literal l = new Literal();
        l.Text = "&nbsp;&nbsp;&nbsp;&nbsp;Lines:&nbsp;";
        pagerCell.Controls.Add(l);

        DropDownList PageSizeDDL = new DropDownList();

        // Only these sizes are offered; any other PageSize, such as 20, throws here when the pager
        // is built.
        List<int> PageSizes = new List<int>(new int[] { 5, 10, 25, 50, 100 });
        if (!PageSizes.Contains(PageSize))
          throw new InvalidOperationException("Assigned page size is not valid.");

        foreach (int PageSizeOption in PageSizes)
        {
          PageSizeDDL.Items.Add(new ListItem(PageSizeOption.ToString()));
        }

        // "All" has no numeric value; the handler below checks for it before parsing.
        PageSizeDDL.Items.Add(new ListItem("All"));
        PageSizeDDL.SelectedValue = PageSize.ToString();
        PageSizeDDL.ControlStyle.CssClass = "GVPager";

        PageSizeDDL.AutoPostBack = true;
        PageSizeDDL.SelectedIndexChanged += (sender, e) =>
        {
          // "All" only turns paging off; no page-size or page-index events are raised and Save is
          // not called.
          if (((DropDownList)sender).SelectedValue == "All")
          {
            AllowPaging = false;
            return;
          }

          var currentPageSize = PageSize;

          PageSize = int.Parse(((DropDownList)sender).SelectedValue);

          // Keeps roughly the same first row visible, e.g. page index 3 at size 10 (row 30) moved
          // to size 25 gives 30 / 25 = 1.2, rounded to index 1.
          PageIndex = Convert.ToInt32((double)PageIndex * currentPageSize / PageSize);
          OnPageSizeChanged();
          OnPageIndexChanged(new EventArgs());
        };
        pagerCell.Controls.Add(PageSizeDDL);
      }
      row.Cells.Add(pagerCell);
    }

    protected override void OnSorting(GridViewSortEventArgs e)
    {
      if (PersistSortExpression)
      {
        // The session key is prefixed with this control's ID, and the direction is stored as the
        // enum name, e.g. "Name Descending".
        HttpContext.Current.Session[string.Format("{0}CurrentSortExpression",this.ID)] = string.Format("{0} {1}", e.SortExpression, e.SortDirection);
      }
      base.OnSorting(e);
    }

    public event EventHandler PageSizeChanged;
    /// <summary>
    /// In full edit mode, edited values are saved before listeners run; the event is raised with
    /// null event args.
    /// </summary>
    void OnPageSizeChanged()
    {
      if (FullEditMode)
        this.Save();
      if (this.PageSizeChanged != null)
        this.PageSizeChanged(this, null);
    }

    bool _focusOnFooter = true;
    public bool FocusOnFooter
    {
      get { return _focusOnFooter; }
      set { _focusOnFooter = value; }
    }

    protected override void OnPageIndexChanged(EventArgs e)
    {
      // Clears the selection so the same row index on the new page is not shown as selected.
      this.SelectedIndex = -1;
      if (FullEditMode)
        this.Save();
      base.OnPageIndexChanged(e);
    }

    /// <summary>
    /// Order matters: header styling runs before base.OnRowCreated, so RowCreated handlers see it;
    /// placeholder rows then leave early, and the remaining steps add edit locks, delete wiring and
    /// client color attributes.
    /// </summary>
    protected override void OnRowCreated(GridViewRowEventArgs e)
    {
      #region column header rendering
      if (e.Row != null && e.Row.RowType == DataControlRowType.Header)
      {
        foreach (TableCell c in e.Row.Cells)
        {
          if (c.HasControls())
          {
            LinkButton lb = null;

            // lb ends as the last LinkButton met in the walk, which visits children before their
            // parent.
            ControlUtility.SearchControls(c.Controls, (control) =>
            {
              if (control is LinkButton)
                lb = (LinkButton)control;
            });

            if (lb != null && lb.CommandName == "Sort")
            {
              // Only the first sort key is used, e.g. "Name DESC, Id" gives column "Name" and
              // direction "DESC"; a key with no direction counts as "ASC".
              string[] SortExps = SortExpression.Split(new char[] { ',' })[0].Split(new char[] { ' ' });
              string SortDirectionText = "ASC";

              if (SortExps.Length > 1)
                SortDirectionText = SortExps[1];

              if (SortExps[0] == lb.CommandArgument)
              {
                // Shown ascending only when both the SortDirection property and the parsed text
                // say so; otherwise descending.
                if (SortDirection == SortDirection.Ascending && SortDirectionText == "ASC")
                {
                  c.CssClass = "sortAscending";
                  lb.ToolTip = "Sort by " + lb.CommandArgument + " descending";
                }
                else
                {
                  c.CssClass = "sortDescending";
                  lb.ToolTip = "Sort by " + lb.CommandArgument + " ascending";
                }
              }
              else
              {
                c.CssClass = "sortNone";
                lb.ToolTip = "Sort by " + lb.CommandArgument + " ascending";
              }

              // While a row is being edited, the header link loses its command, so clicking it
              // cannot sort.
              if (EditIndex != -1)
              {
                c.CssClass = "emptyCellorEditMode";
                lb.CommandArgument = null;
                lb.CommandName = null;
                lb.ToolTip = null;
              }
            }
            else
              c.CssClass = "emptyCellorEditMode";
          }
          else
          {
            c.CssClass = "emptyCellorEditMode";
          }
        }
      }
      #endregion

      // Raises RowCreated; the steps below run after any handlers.
      base.OnRowCreated(e);

      // With LoadDataEmpty, data rows are placeholders: they are emptied, hidden and get none of
      // the attributes below.
      if (e.Row.RowType == DataControlRowType.DataRow && LoadDataEmpty)
      {
        //completely remove the row here
        e.Row.Controls.Clear();
        e.Row.Visible = false;
        return;
      }

      //Needed for JS row selecting
      if (e.Row != null && e.Row.RowType == DataControlRowType.DataRow)
      {
        // The id is "GVRow{index}-{ClientID}", e.g. "GVRow3-grid1", the same string ConfirmDelete
        // receives below.
        e.Row.Attributes["id"] = string.Format("GVRow{1}-{0}", this.ClientID, e.Row.RowIndex);
        if (SelectionMode)
          e.Row.Style["cursor"] = "pointer";
      }

      //mark row completelly disabled if we are not on full edit mode
      if (!FullEditMode)
      {
        // While some row is being edited, Delete, Select, Clone and View hover buttons are
        // disabled on every data row, and Edit is disabled on all rows except the edited one;
        // command names match without regard to case.
        if (e.Row != null && e.Row.RowType == DataControlRowType.DataRow && EditIndex != -1 && !FullEditMode)
        {
          ControlUtility.SearchControls(e.Row.Controls, control =>
          {
            var hoverButton = control as DJHoverButton;

            if (hoverButton != null)
            {
              switch (hoverButton.CommandName.ToUpper())
              {
                case "DELETE":
                case "SELECT":
                case "CLONE":
                case "VIEW":
                  hoverButton.Enabled = false;
                  break;
                case "EDIT":
                  if (e.Row.RowIndex != EditIndex)
                    hoverButton.Enabled = false;
                  break;
              }
            }
          });
        }

        // The footer is greyed out and all its web controls are disabled while a row is being
        // edited.
        if (e.Row != null && e.Row.RowType == DataControlRowType.Footer && EditIndex != -1)
        {
          e.Row.CssClass = "disabledfooter";
          ControlUtility.SearchControls(e.Row.Controls, control =>
          {
            var webControl = control as WebControl;

            if (webControl != null)
              webControl.Enabled = false;
          });
        }
      }

      //do not allow row deletion when we are in the middle of an edit of another row
      if (e.Row != null && e.Row.RowType == DataControlRowType.DataRow && EditIndex == -1)
      {
        // Runs only when no row is being edited; any exception is swallowed, leaving the row with
        // whatever wiring was already done.
        try
        {
          ControlUtility.SearchControls(e.Row.Controls, control =>
          {
            var hoverButton = control as DJHoverButton;

            if (hoverButton != null && hoverButton.CommandName.ToUpper() == "DELETE")
            {
              hoverButton.Attributes.Add(
                           "onclick",
                           string.Format("return ConfirmDelete('GVRow{1}-{0}');", this.ClientID, e.Row.RowIndex)
                       );
              // Composite keys are appended, comma-separated, to the existing CommandArgument with
              // the trailing comma removed, e.g. keys 7 and "A" give "7,A" when it starts empty; a
              // single key replaces it.
              if (DataKeys[e.Row.RowIndex].Values.Count > 1)
              {
                for (var ctr2 = 0; ctr2 < DataKeys[e.Row.RowIndex].Values.Count; ctr2++)
                {
                  hoverButton.CommandArgument = hoverButton.CommandArgument + DataKeys[e.Row.RowIndex].Values[ctr2].ToString() + ",";
                }
                hoverButton.CommandArgument = hoverButton.CommandArgument.Substring(0, hoverButton.CommandArgument.Length - 1);
              }
              else
              {
                hoverButton.CommandArgument = DataKeys[e.Row.RowIndex].Value.ToString();
              }
            }

          });
        }
        catch
        {
          //catch just in case control is not in visible state
        }
      }

      //Colors for JS row selecting
      if (e.Row != null && e.Row.RowType == DataControlRowType.DataRow)
      {
        var row = e.Row;
        var originalColor = Color.Empty;
        var originalTextColor = Color.Empty;

        //this is done because when you double colros for all rows it looks motley....
        if (row.RowIndex % 2 == 0)
        {
          originalColor = (RowStyle.BackColor == Color.Empty ? Color.White : RowStyle.BackColor);
          originalTextColor = (RowStyle.ForeColor == Color.Empty ? Color.Black : RowStyle.ForeColor);
        }
        else
        {
          originalColor = (AlternatingRowStyle.BackColor == Color.Empty ? Color.White : AlternatingRowStyle.BackColor);
          originalTextColor = (AlternatingRowStyle.ForeColor == Color.Empty ? Color.Black : AlternatingRowStyle.ForeColor);
        }

        row.Attributes.Add("onmouseover", string.Format("MouseEnter(this,'{0}','{1}')", ColorTranslator.ToHtml(MouseOverColor), ColorTranslator.ToHtml(TextOverColor)));
        row.Attributes.Add("onmouseout", "MouseLeave(this)");

        if (!SelectionMode)
          row.Attributes.Add("onmousedown", string.Format("MouseDown(this,{0},'{1}','{2}')", row.RowIndex, ColorTranslator.ToHtml(SelectedRowColor), ColorTranslator.ToHtml(SelectedRowTextColor)));

        // Stored so the client can restore the row's colors after hover or selection.
        row.Attributes.Add("OriginalColor", ColorTranslator.ToHtml(originalColor));
        row.Attributes.Add("OriginalTextColor", ColorTranslator.ToHtml(originalTextColor));
      }

      if (e.Row.RowType == DataControlRowType.Footer)
      {
        e.Row.Attributes.Add("onmouseover", string.Format("MouseEnter(this,'{0}','{1}')", ColorTranslator.ToHtml(MouseOverColor), ColorTranslator.ToHtml(TextOverColor)));
        e.Row.Attributes.Add("onmouseout", "MouseLeave(this)");

        // The footer's MouseDown index follows the data rows, e.g. 4 rows give index 4, or 0 when
        // the rows are placeholders.
        if (!SelectionMode)
          e.Row.Attributes.Add("onmousedown", string.Format("MouseDown(this,{0},'{1}','{2}')", LoadDataEmpty ? 0 : Rows.Count, ColorTranslator.ToHtml(SelectedRowColor), ColorTranslator.ToHtml(SelectedRowTextColor)));

        e.Row.Attributes.Add("OriginalColor", ColorTranslator.ToHtml(FooterStyle.BackColor));
        e.Row.Attributes.Add("OriginalTextColor", ColorTranslator.ToHtml(FooterStyle.ForeColor));
      }

    }

    /// <summary>
    /// Puts focus on the first TextBox or DropDownList found in the footer, in the walk's
    /// children-first order, so a new row can be typed in at once.
    /// </summary>
    protected override void OnRowDataBound(GridViewRowEventArgs e)
    {
      base.OnRowDataBound(e);

      //if we have set footer for focus and are not on read only mode & not editing whole gridview
      if (FocusOnFooter && !ReadOnly && !FullEditMode && e.Row != null && e.Row.RowType == DataControlRowType.Footer)
      {
        e.Row.VerticalAlign = VerticalAlign.Middle;

        var focusSet = false;

        ControlUtility.SearchControls(e.Row.Controls, control =>
        {
          var tb = control as TextBox;
          var ddl = control as DropDownList;

          if (tb == null && ddl == null)
            return;

          // The walk cannot stop early, so this flag keeps later controls from taking focus.
          if (focusSet)
            return;

          if (tb != null)
            Page.SetFocus(tb.ClientID);
          else
            Page.SetFocus(ddl.ClientID);

          focusSet = true;
        });
      }
    }

    protected override GridViewRow CreateRow(int rowIndex, int dataSourceIndex, DataControlRowType rowType, DataControlRowState rowState)
    {
      // In full edit mode every row, header and footer included, is created with the Edit flag
      // added, so edit templates render throughout.
      if (FullEditMode && !ReadOnly)
        return base.CreateRow(rowIndex, dataSourceIndex, rowType, rowState | DataControlRowState.Edit);
      else
        return base.CreateRow(rowIndex, dataSourceIndex, rowType, rowState);
    }

    /// <summary>
    /// Calls UpdateRow on each row with validation off; does nothing when the rows are
    /// placeholders.
    /// </summary>
    public void Save()
    {
      if (!LoadDataEmpty)
        foreach (GridViewRow r in this.Rows)
        {
          this.UpdateRow(r.RowIndex, false);
        }
    }

    private bool _fullEditMode;
    public bool FullEditMode
    {
      get { return _fullEditMode; }
      set { _fullEditMode = value; }
    }
  }
}
