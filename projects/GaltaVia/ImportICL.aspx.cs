/*
 * Saves an uploaded ICL file into the drop folder set in the "DropImportFolder" app setting, then
 * swaps the file picker for the activity log panel. Name clashes are avoided by prefixing a
 * counter: if "a.x9" exists, it tries "2a.x9", then "3a.x9". The folder and file name are simply
 * joined, so the setting has to end with a path separator.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public partial class AMP_X9ImportICL : AuthorizedPageBase
{
    private X9MasterPage myMP;

    protected void Page_Load(object sender, EventArgs e)
    {
        myMP = (X9MasterPage)Master;
        if (myMP != null) //sanity check
        {
            myMP.PageTitle = "Import ICL File";
            myMP.PageName = "X9ImportICL";
        }
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (fupImport.HasFile)
        {

            string fileName = fupImport.FileName;
            string importPath = ConfigurationManager.AppSettings["DropImportFolder"].ToString();
 
            string fullPath = importPath + fileName;

            int i = 2;
            while (System.IO.File.Exists(fullPath))
            {
                string fullFileName = i++ + fileName;
                fullPath = importPath + fullFileName;
            }

            try
            {
                fupImport.SaveAs(fullPath);
                myMP.PostMessage("Import process has been initiated. View the activity log for status updates.");
                
                // Panels are swapped only after a successful save; on any failure the picker stays
                // visible and the error is posted.
                pnlDisplayLog.Visible = true;
                pnlSelectFile.Visible = false;
            }
            catch (HttpException exc)
            {
                myMP.PostMessage(exc.Message);
            }
            catch (System.IO.IOException exc)
            {
                myMP.PostMessage("IO Exception: " + exc.Message);
            }
            catch (Exception exc)
            {
                myMP.PostMessage(exc.Message);
            }
        }
    }

    /// <summary>
    /// Brings back the file picker for another upload.
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        pnlSelectFile.Visible = true;
        pnlDisplayLog.Visible = false;
    }

}
