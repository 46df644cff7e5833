/*
 * Lists cash letter files in a grid so a user can queue generation of an ICL file for one of them.
 * LoadGrid shows either files not yet exported or, for super users, all files including exported
 * ones. RowDataBound turns the hidden processing and loading checkbox columns into one status text
 * in the fourth column. A Generate command queues the export with duplicate, returned and
 * marked-for-return items removed, then reloads the grid with exported files hidden.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL.Export;
using GaltaVia;

public partial class X9ExportMICR : AuthorizedPageBase
{
    private X9MasterPage myMP;

    #region Event Handlers

    protected void Page_Load(object sender, EventArgs e)
    {
        myMP = Master as X9MasterPage;
        if (myMP != null)
        {
            myMP.PageTitle = "Generate MICR File";
            myMP.PageName = "X9ExportMICR";
        }
        if (!Page.IsPostBack)
        {
            LoadGrid(false);
        }
    }

    private void LoadGrid(bool ShowExported)
    {
        X9Query db = new X9Query(ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString());
        QueryOptions Options = new QueryOptions();
        Options.QueryRows = EQueryRows.All;
        int lFiles = 0;
        // ShowNotExported is the opposite of ShowExported and is passed to the summary query along
        // with the current time.
        bool ShowNotExported = true;
        if (ShowExported)
        {
            ShowNotExported = false;
        }
        List<ItemSummary> Items = db.GetItemSummaryByFile(Options, null, System.DateTime.Now, true, ShowNotExported);
        List<ItemSummary> FilteredItems = new List<ItemSummary>();
        foreach (ItemSummary itm in Items)
        {
            // add the item, unless we aren't showing Exported and the file has been exported...
            if (ShowExported || (itm.FileExported != true))
            {
                FilteredItems.Add(itm);
            }
            // count the file if it is processing, or if we are showing exported
            // and the file has been exported...
            if ((itm.IsProcessing == true) || ((itm.FileExported == true) && ShowExported))
            {
                lFiles++;
            }
        }
        gvFileList.DataSource = FilteredItems;
        gvFileList.DataBind();
        
        // The fourth header becomes Status only when some file is processing or an exported file
        // is shown; for example, two files with one processing give lFiles 1, and the header is
        // renamed.
        if (lFiles > 0 && gvFileList.HeaderRow != null)
        {
            gvFileList.HeaderRow.Cells[3].Text = "Status";
        }
        
        // Only a super user sees a toggle, and only the one that switches to the other view.
        btnShowExported.Visible = (Globals.IsSuperUser() && !ShowExported);
        btnHideExported.Visible = (Globals.IsSuperUser() && ShowExported);
    }

    protected void gvFileList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            CheckBox ckFileExported = (CheckBox)e.Row.Cells[3].Controls[0];
            bool chkFileExported = ckFileExported.Checked;

            CheckBox ckIsProcessing = (CheckBox)e.Row.Cells[4].Controls[0];
            bool chkIsProcessing = ckIsProcessing.Checked;

            CheckBox ckIsLoading = (CheckBox)e.Row.Cells[5].Controls[0];
            // Negated: a row counts as loading when its sixth-column checkbox is unchecked.
            bool chkIsLoading = !ckIsLoading.Checked;

            Button thisButton = (Button)e.Row.Cells[0].Controls[1];
            // Later checks overwrite the status text, so Loading wins over Exported and Exported
            // wins over Processing; a row both processing and exported reads Exported but still
            // keeps the confirmation prompt.
            if (chkIsProcessing)
            {
                thisButton.Attributes.Add("OnClick", "var answer = confirm('File is already processing.  Are you sure you want to Generate again?'); if(!answer){return false;}");
                e.Row.Cells[3].Controls[0].Visible = false;
                e.Row.Cells[3].Text = "Processing";
            }
            if (chkFileExported)
            {
                e.Row.Cells[3].Text = "Exported";
            }
            if (chkIsLoading)
            {
                thisButton.Enabled = false;
                e.Row.Cells[3].Text = "Loading";
            }
            if (!chkIsProcessing && !chkFileExported && !chkIsLoading)
            {
                e.Row.Cells[3].Text = "";
            }
            e.Row.Cells[4].Visible = false;
            e.Row.Cells[5].Visible = false;
            // Both hidden columns are also hidden in the header, and this is repeated for each
            // data row.
            gvFileList.HeaderRow.Cells[4].Visible = false;
            gvFileList.HeaderRow.Cells[5].Visible = false;
        }
    }

    #endregion

    protected void btnShowExported_Click(object sender, EventArgs e)
    {
        LoadGrid(true);
    }

    protected void btnHideExported_Click(object sender, EventArgs e)
    {
        LoadGrid(false);
    }

    protected void gvFileList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Generate")
        {
            int lFileID = Convert.ToInt32(e.CommandArgument);
            X9Export Exporter = new X9Export(ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString());
            ExportICLTask ExportParams = new ExportICLTask();
            ExportParams.FileID = lFileID;
            ExportParams.RemoveDuplicateItems = true;
            ExportParams.RemoveReturnedItems = true;
            ExportParams.RemoveMarkedForReturnItems = true;
            Exporter.QueueGenerateICLFile(ExportParams);
            myMP.PostMessage("File Export process has been started.");
            // Reloads with exported files hidden, even if the exported view was showing.
            LoadGrid(false);
        }
    }
    protected void gvFileList_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
