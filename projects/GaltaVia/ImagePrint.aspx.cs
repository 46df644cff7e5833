/*
 * Builds a print view of a label and front and rear images. On first load it decrypts the Label,
 * Front and Rear query values with the EncryptPassword key, then registers a script that opens the
 * browser's print dialog.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using GaltaVia.Encryption;

public partial class ImagePrint : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadQuery();
            ClientScript.RegisterStartupScript(GetType(), "startup", "window.print();", true);
        }
    }

    private void LoadQuery()
    {
        // One decryptor serves all three parameters, and any absent or empty parameter leaves its
        // control unchanged.
        SymetricEncryption x9e = new SymetricEncryption(ConfigurationManager.AppSettings["EncryptPassword"]);

        if (!String.IsNullOrEmpty(Request.QueryString["Label"]))
        {
            LabelFileInfo.Text = x9e.Decrypt(Request.QueryString["Label"].ToString());
        }

        if (!String.IsNullOrEmpty(Request.QueryString["Front"]))
        {
            ImageFront.ImageUrl = x9e.Decrypt(Request.QueryString["Front"].ToString());
        }

        if (!String.IsNullOrEmpty(Request.QueryString["Rear"]))
        {
            ImageRear.ImageUrl = x9e.Decrypt(Request.QueryString["Rear"].ToString());
        }
    }
}
