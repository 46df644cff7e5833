/*
 * Reads an uploaded file when the attach button is clicked and exposes its bytes, base name,
 * extension and content type through read-only properties, then raises FileAttached. The
 * properties stay null until a click has been handled in the current request, so FileAttached
 * handlers are the place to read them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ucFileUpload : System.Web.UI.UserControl
{
    #region Declarations
    private byte[] fileStream;
    private string fileName;
    private string fileExtension;
    private string contentType;
    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
      
    }

    public byte[] FileStream
    { get { return fileStream; } }

    public string FileName
    { get { return fileName; } }

    public string FileExtension
    { get { return fileExtension; } }

    public string ContentType
    { get { return contentType; } }

    #endregion 

    #region Methods
    protected void ButtonAttach_Click(object sender, EventArgs e)
    {
        fileStream = new byte[FileUploadMain.PostedFile.ContentLength];

        FileUploadMain.PostedFile.InputStream.Read(fileStream, 0, fileStream.Length);
        // Keeps only the part after the last backslash, then cuts at the last dot:
        // "C:\docs\report.final.pdf" gives "report.final".
        fileName = FileUploadMain.PostedFile.FileName.Substring(FileUploadMain.PostedFile.FileName.LastIndexOf("\\") + 1);
        int dotIndex = fileName.LastIndexOf(".");
        if (dotIndex >= 0)
        {
            fileName = fileName.Substring(0, dotIndex);
        }
        // The extension is taken from the full posted name. With no dot, LastIndexOf yields -1, so
        // the whole name becomes the extension; for example, "readme" gives "readme".
        fileExtension = FileUploadMain.PostedFile.FileName.Substring(FileUploadMain.PostedFile.FileName.LastIndexOf(".") + 1);
        contentType = FileUploadMain.PostedFile.ContentType;
        // Raised only after all four fields are set, so handlers can read every property.
        OnFileAttached();
        
    }
    #endregion

    #region Custom Events
    public event System.EventHandler FileAttached;
    protected void OnFileAttached()
    {
        if (FileAttached != null)
        {
            FileAttached(this, null);
        }
    }
    #endregion
}
