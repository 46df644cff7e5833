/*
 * Sends the browser on with a form submission: Post replaces the current response with a page
 * whose form holds the added fields as hidden inputs and submits itself on load to Url, using
 * Method.
 */
using System.Collections.Specialized;
using System.Web;

namespace UtilityWeb
{
  public class RemoteFormPost
  {
    private NameValueCollection _Inputs = new NameValueCollection();
    private string _Url = "";
    private string _Method = "Post";
    private string _FormName = "Form1";

    public RemoteFormPost() { }

    public string Url
    {
      get { return _Url; }
      set { _Url = value; }
    }
    public string Method
    {
      get { return _Method; }
      set { _Method = value; }
    }
    public string FormName
    {
      get { return _FormName; }
      set { _FormName = value; }
    }

    public void Add(string FieldName, string FieldValue)
    {
      _Inputs.Add(FieldName, FieldValue);
    }

    public void Post()
    {
      HttpContext.Current.Response.Clear();
      HttpContext.Current.Response.Write("<html><head></head>");
      HttpContext.Current.Response.Write(string.Format(@"<body onload=""document.{0}.submit()"">", _FormName));
      HttpContext.Current.Response.Write(string.Format(@"<form name=""{0}"" method=""{1}"" action=""{2}"">", _FormName, _Method, _Url));
      for (int i = 0; i < _Inputs.Keys.Count; i++)
      {
        // Field names and values are attribute-encoded; a name added twice comes out once, with
        // its values comma-joined by NameValueCollection, e.g. "1,2".
        HttpContext.Current.Response.Write(string.Format(@"<input name=""{0}"" type=""hidden"" value=""{1}"">", HttpUtility.HtmlAttributeEncode(_Inputs.Keys[i]), HttpUtility.HtmlAttributeEncode(_Inputs[_Inputs.Keys[i]])));
      }
      HttpContext.Current.Response.Write("</form>");
      HttpContext.Current.Response.Write("</body></html>");
      // Ends the response, so code after Post in the same request does not run.
      HttpContext.Current.Response.End();
    }
  }
}
