/*
 * Renders a directory tree under FileSystemRoot as rows of TableMain, with indented folder rows
 * and file links with type icons. DisplayPath checks or creates the starting directory, then
 * DisplayFolder walks it depth-first. DisplayFolder adds each subfolder's row before recursing
 * into it, and lists a folder's files through DisplayFiles after its subfolders. Failures in
 * DisplayPath leave text in ErrorMessage. The rows are created in code, so they appear only on
 * requests where DisplayPath runs.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ucFolderNav : System.Web.UI.UserControl
{
    public string FileSystemRoot;
	public string WebRoot;
	public bool AllowUpload;
	public bool ShowExtension;
	/// <summary>
	/// When true, DisplayPath creates a missing start directory instead of returning false.
	/// </summary>
	public bool CreateSubDirectory = true;
	private string _ErrorMessage;
	
    protected void Page_Load(object sender, EventArgs e)
    {
    }

	/// <summary>
	/// Returns false with no message when the directory is missing and creation is off, and false
	/// with ErrorMessage set when creation throws. Otherwise it renders from level 0 and returns
	/// true.
	/// </summary>
	public bool DisplayPath(string Path, string URL)
	{
		_ErrorMessage = "";
		
		DirectoryInfo dir;
		dir = new DirectoryInfo(this.FileSystemRoot + "\\" + Path);
		if (!dir.Exists && !this.CreateSubDirectory)
		{
			return false;
		}
		if (!dir.Exists && this.CreateSubDirectory)
		{
			dir = new DirectoryInfo(this.FileSystemRoot);
			try
			{
				dir.CreateSubdirectory(Path);
			}
			catch (Exception ex)
			{
				this._ErrorMessage = "Unable to create client documents directory: " + Path + "<br />Exception: " + ex.Message;
				return false;
			}
		}
		
		this.DisplayFolder(Path, 0, URL);
		return true;
	}

    /// <summary>
    /// Folder rows get a spacer of Level*20 pixels, and the folder's files are shown with Level+1.
    /// </summary>
    private void DisplayFolder(string Path, Int32  Level, string URL)
    {
        DirectoryInfo dir = new DirectoryInfo(this.FileSystemRoot  + "\\" + Path);
        foreach (DirectoryInfo Folders in dir.GetDirectories())
        {
			if (Folders.Name.Substring(0,1) == "_") { break; }
            TableRow TRow = new TableRow();
            TableCell TCell = new TableCell();

			if (Level > 0)
			{
				Image Spacer = new Image();
				Spacer.Height = 1;
				Spacer.Width = Level * 20;
				Spacer.ImageUrl = "~/Images/transparent1.gif";
				TCell.Controls.Add(Spacer);
			}
			
			Image Icon = new Image();
			
			Icon.ImageUrl = "~/Images/folder.gif";
            
            TCell.Controls.Add(Icon);

            Label Label = new Label();
			Label.Text = "&nbsp;" + Folders.Name;

            TCell.Controls.Add(Label);
			TRow.Cells.Add(TCell);
			TableMain.Rows.Add(TRow);
			this.DisplayFolder(Path+"\\"+Folders.Name, Level+1, URL);
        }
		this.DisplayFiles(Path, Level+1, URL);
    }

	private void DisplayFiles(string Path, Int32  Level, string URL)
    {
        DirectoryInfo dir = new DirectoryInfo(this.FileSystemRoot  + "\\" + Path);
		TableCell TCell;
		TableRow TRow;
        foreach (FileInfo File in dir.GetFiles())
        {
			TCell = new TableCell();
			TRow = new TableRow();
			
			if (Level > 0)
			{
				Image Spacer;
				Spacer = new Image();
				Spacer.Height = 1;
				// The (Level-1)*20 width lines files up with their folder's row. Files directly
				// under the start path get width 0, and files in a level-1 subfolder get 20, the
				// same as that subfolder's own spacer.
				Spacer.Width = (Level-1) * 20;
				Spacer.ImageUrl = "~/Images/transparent1.gif";
				TCell.Controls.Add(Spacer);
			}
			

			// Uses Images/<ext>.gif when that file exists; otherwise a 16-pixel transparent
			// placeholder keeps the names aligned with rows that have icons.
			if (File.Extension.Length > 0 && CheckExtensionExists(File.Extension.Substring(1)))
			{
				Image IconExtension;
				IconExtension = new Image();			
				IconExtension.ImageUrl = string.Format("~/Images/{0}.gif", File.Extension.Substring(1));
				TCell.Controls.Add(IconExtension);
			}
			else
			{
				Image Dummy;
				Dummy = new Image();
				Dummy.Height = 1;
				Dummy.Width = 16;
				Dummy.ImageUrl = "~/Images/transparent1.gif";
				TCell.Controls.Add(Dummy);
			}
		
           HyperLink hyl = new HyperLink();
			
			string FileName;
			FileName = File.Name;
			if (!ShowExtension)
			{
				// Strips the extension by its length; for example, "notes.txt" shows as "notes".
				FileName = FileName.Substring(0,FileName.Length - File.Extension.Length);
			}
			hyl.Text = "&nbsp;" + FileName;
			// With no URL, the link points at the file under WebRoot, with backslashes in Path
			// turned into slashes, and it also opens the file in a new window on mouse down.
			if (URL.Length == 0)
			{
				string path;
				path = this.WebRoot + "/" + Path.Replace("\\", "/") + "/" + File.Name;
				string AbsolutePath;
				AbsolutePath = Page.ResolveUrl(path);
				hyl.Attributes.Add("OnMouseDown", string.Format("window.open('{0}');", HttpUtility.JavaScriptStringEncode(AbsolutePath)));
				hyl.NavigateUrl = Page.ResolveUrl(path);
			}
			else
			{
				hyl.NavigateUrl = URL + Path + "\\" + FileName;
			}

            TCell.Controls.Add(hyl);
			TRow.Cells.Add(TCell);
			TableMain.Rows.Add(TRow);
        }
    }

    bool CheckExtensionExists(string Extension)
    {
        // Looks for the icon in the application's Images folder on disk; the extension "pdf" maps
        // to Images\pdf.gif.
        return new FileInfo(Request.PhysicalApplicationPath + "Images\\" + Extension + ".gif").Exists;
    }
	
	/// <summary>
	/// Empty after each DisplayPath call unless directory creation failed.
	/// </summary>
	public string ErrorMessage
	{
		get
		{
			return this._ErrorMessage;
		}
	}
}
