/*
 * Lists loaded files in a repeater with per-file counts and drill-down links, and reports clicks
 * to the hosting page through NotifyParentHandler as BrowseEventArgs at the File level. Rows come
 * from one of two sources. DisplayFiles binds the odsFiles data source, and its Selecting handler
 * supplies the date range and return-file filter stored just before binding. ShowItems binds the
 * ItemSummary list built with AddItem or ItemList, then labels the header from ShowDate.
 * ItemDataBound decides, row by row, whether links or plain labels appear. ItemCommand reads the
 * file ID, name and counts back from the rendered row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using X9ToOracle;
using System.Collections.Generic;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;
using GaltaVia;

public partial class ucBrowseFiles : System.Web.UI.UserControl
{
    public ucBrowseFiles()
    {
        // Page Load was not firing on this control, the following code is needed to fix that event.
        this.CreateChildControls();  
    }

    /// <summary>
    /// This is the date that ShowItems puts in the header; when it is null, the header reads "No
    /// Date Specified."
    /// </summary>
    public Nullable<DateTime> ShowDate { get; set; }
    public delegate void BrowseEventHandler(object sender, BrowseEventArgs BEA);
    public event BrowseEventHandler NotifyParentHandler; 
    /// <summary>
    /// The BrowseEventArgs constructor takes ItemIndex before ItemCount, which is the reverse of
    /// this method's parameter order. Level is passed to the constructor and then assigned File
    /// again. No event object is built when nothing is subscribed.
    /// </summary>
    private void NotifyParent(BrowseEventArgs.BrowseAction Action, int FileID, string FileName, int ItemCount, int ItemIndex)
    {
        if (NotifyParentHandler != null)
        {
            BrowseEventArgs BEA = new BrowseEventArgs(Action, FileID, FileName, ItemIndex, GaltaVia.BrowseEventArgs.BrowseLevel.File, ItemCount);
            BEA.Level = GaltaVia.BrowseEventArgs.BrowseLevel.File;
            NotifyParentHandler.Invoke(this, BEA);
        }
    
    }
    /// <summary>
    /// When this is false, a file flagged as exported is shown as a plain label instead of a
    /// selectable link.
    /// </summary>
    private bool _AllowSelectReturned = true;
    public bool AllowSelectReturned { get { return _AllowSelectReturned; } set { _AllowSelectReturned = value; } }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// When this is false, every count column shows its label instead of a drill-down link.
    /// </summary>
    private bool _IncludeDupRetLinks = true;
    public bool IncludeDupRetLinks { get { return _IncludeDupRetLinks; } set { _IncludeDupRetLinks = value; } }

    protected void rptFiles_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.DataItem == null)
            return;

        ItemSummary FS = (ItemSummary)e.Item.DataItem;

        // While a file is still loading, its name is prefixed with "Loading: " and every count and
        // amount is zeroed on the data item itself.
        if (FS.FileLoadIsComplete == false)
        {
            FS.FileName = ("Loading: " + FS.FileName);
            FS.NumItems = 0;
            FS.NumCashLetters = 0; 
            FS.TotalDuplicateItemAmount = 0.0m;
            FS.TotalItemAmount = 0.0m;
            FS.TotalReturnedItemAmount = 0.0m;
            FS.TotalReturnedWithMarkedItemAmount = 0.0m;
            FS.NumDuplicateItemsDetected = 0;
            FS.NumDuplicateItemsMarkedForReturn = 0;
            FS.NumDuplicateItemsReturned = 0;
            FS.NumItemsReturned = 0;
            FS.NumItemsMarkedForReturn = 0;
            FS.NumItemsWaitingReview = 0;
        }


        // A row whose FileExported is null, such as a file still loading, is treated as not
        // exported.
        bool Exported = FS.FileExported ?? false;
        // A row is selectable only when loading is complete and either AllowSelectReturned is true
        // or the file is not exported. For example, a complete, exported file with
        // AllowSelectReturned false gets a label, and "-" replaces its item count and amounts.
        bool Selectable = (FS.FileLoadIsComplete && (AllowSelectReturned || !Exported));
     
        ((LinkButton)e.Item.FindControl("hylFile")).Visible = Selectable;
        ((Label)e.Item.FindControl("lblFile")).Visible = !Selectable;
        if (!Selectable)
        {
            ((Label)e.Item.FindControl("lblFile")).Text = FS.FileName;
            ((Label)e.Item.FindControl("lblNumItems")).Text = "-";
            ((Label)e.Item.FindControl("lblAmount")).Text = "-";
            ((Label)e.Item.FindControl("lblTotalReturnedItemAmount")).Text = "-";
        }
        else
        {
            ((LinkButton)e.Item.FindControl("hylFile")).Text = FS.FileName;

        }

        ((LinkButton)e.Item.FindControl("hylFileDuplicates")).Visible = ((FS.NumDuplicateItemsDetected ?? 0) > 0 && IncludeDupRetLinks);
        ((Label)e.Item.FindControl("lblFileDuplicates")).Visible = ((FS.NumDuplicateItemsDetected == 0) || !IncludeDupRetLinks);

        ((LinkButton)e.Item.FindControl("hylFileDupsReturned")).Visible = (((FS.NumDuplicateItemsReturned ?? 0) > 0) && IncludeDupRetLinks);
        ((Label)e.Item.FindControl("lblFileDupsReturned")).Visible = ((FS.NumDuplicateItemsReturned == 0) || !IncludeDupRetLinks);

        ((LinkButton)e.Item.FindControl("hylFileWaitingReview")).Visible = (((FS.NumItemsWaitingReview ?? 0) > 0) && IncludeDupRetLinks);
        ((Label)e.Item.FindControl("lblFileWaitingReview")).Visible = ((FS.NumItemsWaitingReview == 0) || !IncludeDupRetLinks);


        ((LinkButton)e.Item.FindControl("hylFileMarkedReturn")).Visible = (((FS.NumItemsMarkedForReturn ?? 0) > 0) && IncludeDupRetLinks);
        ((Label)e.Item.FindControl("lblFileMarkedReturn")).Visible = ((FS.NumItemsMarkedForReturn == 0) || !IncludeDupRetLinks);
        
        ((LinkButton)e.Item.FindControl("hylFileReturned")).Visible = (((FS.NumItemsReturned ?? 0) > 0) && IncludeDupRetLinks);
        ((Label)e.Item.FindControl("lblFileReturned")).Visible = ((FS.NumItemsReturned == 0) || !IncludeDupRetLinks);
        
        // A super user can remove a return file whenever it is selectable. Other files need zero
        // items marked for return and zero returned. If either count is null, the sum is null, the
        // comparison is false, and the link stays hidden.
        if ((FS.IsReturnFile ?? false) == true)
            ((LinkButton)e.Item.FindControl("hylFileRemove")).Visible = (Selectable && Globals.IsSuperUser());
        else        
            ((LinkButton)e.Item.FindControl("hylFileRemove")).Visible = (FS.NumItemsMarkedForReturn + FS.NumItemsReturned == 0 && Selectable == true && Globals.IsSuperUser());
        
    }

    /// <summary>
    /// Every case takes the file ID from CommandArgument and the file name from the row's second
    /// child control, so the order of controls in the row template matters. The item count is
    /// parsed back from the rendered text of the clicked column.
    /// </summary>
    protected void rptFiles_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int Items = 0;
        switch (e.CommandName)
        {
            case "Select":
                // A Select reads the count from lblNumItems, whose text must parse as an integer.
                Items = int.Parse(((Label)e.Item.FindControl("lblNumItems")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowCashLetters, 
                    int.Parse(e.CommandArgument.ToString()), 
                    ((LinkButton)e.Item.Controls[1]).Text,
                    Items,
                    e.Item.ItemIndex);
                break;

            case "ShowDuplicates":
                Items = int.Parse(((LinkButton)e.Item.FindControl("hylFileDuplicates")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowDuplicates, 
                    int.Parse(e.CommandArgument.ToString()),
                    ((LinkButton)e.Item.Controls[1]).Text,
                    Items,
                    e.Item.ItemIndex);
                break;
            case "ShowDupsReturned":
                Items = int.Parse(((LinkButton)e.Item.FindControl("hylFileDupsReturned")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowDupsReturned, 
                    int.Parse(e.CommandArgument.ToString()),
                    ((LinkButton)e.Item.Controls[1]).Text,
                    Items,
                    e.Item.ItemIndex);
                break;
            case "ShowMarkedReturn":
                Items = int.Parse(((LinkButton)e.Item.FindControl("hylFileMarkedReturn")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowMarkedReturn,
                    int.Parse(e.CommandArgument.ToString()),
                    ((LinkButton)e.Item.Controls[1]).Text,
                    Items,
                    e.Item.ItemIndex);
                break;
            case "ShowWaitingReview":
                Items = int.Parse(((LinkButton)e.Item.FindControl("hylFileWaitingReview")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowWaitingReview,
                    int.Parse(e.CommandArgument.ToString()),
                    ((LinkButton)e.Item.Controls[1]).Text,
                    Items,
                    e.Item.ItemIndex);
                break;
            case "ShowReturned":
                Items = int.Parse(((LinkButton)e.Item.FindControl("hylFileReturned")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowReturned,
                    int.Parse(e.CommandArgument.ToString()),
                    ((LinkButton)e.Item.Controls[1]).Text,
                    Items,
                    e.Item.ItemIndex);
                break;

            case "RemoveFile":
                // The super-user check is repeated here, in addition to the link visibility set
                // during binding. Items stays 0 for a removal.
                if (Globals.IsSuperUser())
                {
                    NotifyParent(BrowseEventArgs.BrowseAction.RemoveFile,
                        int.Parse(e.CommandArgument.ToString()),
                        ((LinkButton)e.Item.Controls[1]).Text,
                        Items,
                        e.Item.ItemIndex);
                }
                break;
        }
    }


    /// <summary>
    /// These are the rows for ShowItems. AddItem appends, so rows accumulate until ItemList is
    /// replaced.
    /// </summary>
    private List<MelsaRia.X9SQL.Query.ItemSummary> _ItemList = new List<ItemSummary>();
    
    public List<MelsaRia.X9SQL.Query.ItemSummary> ItemList { get { return _ItemList;  } set { _ItemList = value; } }
    

    public void AddItem(ItemSummary Item)
    {
        _ItemList.Add(Item);
    }

    private DateTime StartDate;
    private DateTime EndDate;
    /// <summary>
    /// The range is stored in fields because odsFiles_Selecting reads them while DataBind runs, so
    /// they must be set before binding.
    /// </summary>
    public void DisplayFiles(DateTime StartDate, DateTime EndDate)
    {
        this.StartDate = StartDate;
        this.EndDate = EndDate;
        rptFiles.DataSource = odsFiles;
        // Any exception from the query or from binding is discarded, and the none-found label is
        // still set from whatever items the repeater holds.
        try
        {
            rptFiles.DataBind();
        }
        catch
        {
        }
        lblNoneFound.Visible = (rptFiles.Items.Count == 0);
    }
    
    public void ShowItems()
    {
        rptFiles.DataSource = _ItemList;
        rptFiles.DataBind();
        // Assumes the repeater's first child holds lblDate. This lookup runs after DataBind so
        // that the child exists.
        Label lblDate = (Label)rptFiles.Controls[0].Controls[0].FindControl("lblDate");
        string MyDate = "";
        // These comparisons are false when ShowDate is null or carries a time of day. For example,
        // yesterday at midnight gives "Files Loaded:  Yesterday, " followed by the short date.
        if (ShowDate == DateTime.Today)
                MyDate = "Today, ";
        else if (ShowDate == DateTime.Today.AddDays(-1))
                MyDate = "Yesterday, ";
        else if (ShowDate == DateTime.Today.AddDays(-2))
                MyDate = "Two Days Ago, ";
        if (ShowDate != null)
            lblDate.Text = "Files Loaded:  " + MyDate + ShowDate.Value.ToShortDateString();
        else
            lblDate.Text = "No Date Specified.";
    }

    public bool ShowReturnFiles { get { return _showReturnFiles; } set { _showReturnFiles = value; } }
    private bool _showReturnFiles;

   
    /// <summary>
    /// Supplies the select method's arguments: at most 25 rows by top, descending order, and return
    /// files excluded unless ShowReturnFiles is set.
    /// </summary>
    protected void odsFiles_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        QueryOptions o = new QueryOptions();
        o.QueryRows = EQueryRows.ByTop;
        o.Top = 25;
        e.InputParameters["o"] = o;
        e.InputParameters["StartDate"] = StartDate;
        e.InputParameters["EndDate"] = EndDate;
        e.InputParameters["excludeReturnFiles"] = !_showReturnFiles;
        e.InputParameters["ascending"] = false;
    }
}
