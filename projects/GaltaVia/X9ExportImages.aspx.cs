/*
 * Lists the dates of exported cash letters in a grid. A row's Generate command queues an image
 * extraction for that date and starts a package that sends the date's files to an Oracle images
 * database. Both steps post a message to the master page, and the grid is reloaded afterwards.
 * Rows whose status column reads Processing get a confirmation prompt before generating again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using MelsaRia.X9SQL.Export;
using X9ToOracle;

public partial class AMP_X9ExportImages : AuthorizedPageBase
{
    private X9MasterPage myMP;

    #region Event handling

    protected void Page_Load(object sender, EventArgs e)
    {
        myMP = Master as X9MasterPage;
        if (myMP != null)
        {
            myMP.PageTitle = "Export Images";
            myMP.PageName = "X9ExportImages";
        }

        if (!Page.IsPostBack)
        {
            // Loaded only on the first request; btnShowExported and the Generate command reload it
            // later.
            LoadGrid();
        }
    }

    private void LoadGrid()
    {
        MelsaRia.X9SQL.Query.X9Query db = new MelsaRia.X9SQL.Query.X9Query(ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString());
        List<DateTime> items = db.GetExportedCashLetterDates();
        List<ExportImagesItem> FilteredItems = new List<ExportImagesItem>();
        foreach (DateTime itm in items)
        {
            // add the item...
            FilteredItems.Add(new ExportImagesItem(itm));
        }
        gvFileList.DataSource = FilteredItems;
        gvFileList.DataBind();
    }

    protected void btnShowExported_Click(object sender, EventArgs e)
    {
        LoadGrid();
    }

    protected void gvFileList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Generate")
        {
            string connStr = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
            DateTime dCashLetterDate = Convert.ToDateTime(e.CommandArgument);
            X9Export Exporter = new X9Export(connStr);
            ExportImagesTask ExportParams = new ExportImagesTask();
            ExportParams.CashLetterDate = dCashLetterDate;
            Exporter.QueueExtractImages(ExportParams);
            myMP.PostMessage("Image Export process has been started.");

            // now export to Oracle images database
            ExportImagesItem itm = new ExportImagesItem(dCashLetterDate);
            X9ToOracle.X9ToOracleConnection x9toora = new X9ToOracleConnection();
            // The package gets the file ID list of an ExportImagesItem built for the same date. An
            // empty result string means it started; any other text is posted as the error detail,
            // followed by a generic error message.
            string ResultMsg = x9toora.StartX9ToOracleSSISPackage(itm.FileIDList, connStr);
            if (ResultMsg.Length == 0)
            {
                myMP.PostMessage("Export to Oracle process has been started.");
            }
            else
            {
                myMP.PostMessage(ResultMsg);
                myMP.PostMessage("Error starting Export to Oracle process.");
            }

            LoadGrid();
        }
    }

    #endregion

    protected void gvFileList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Status is read from the rendered text of the fourth column, and the button is
            // expected as the second control of the first cell.
            bool chkIsProcessing = e.Row.Cells[3].Text.Contains("Processing");
            if (chkIsProcessing)
            {
                Button thisButton = (Button)e.Row.Cells[0].Controls[1];
                // The confirm script returns false on cancel, which stops the button's postback,
                // so no export is queued.
                thisButton.Attributes.Add("OnClick", "var answer = confirm('Export Images is already processing.  Are you sure you want to Export Images again?'); if(!answer){return false;}");
            }
        }
    }
}
