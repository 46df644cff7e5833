public partial class ImagePrint
{
    protected global::System.Web.UI.WebControls.Image ImageFront;
    protected global::System.Web.UI.WebControls.Image ImageRear;
    protected global::System.Web.UI.WebControls.Label LabelFileInfo;
}
