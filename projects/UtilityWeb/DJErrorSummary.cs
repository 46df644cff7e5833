/*
 * Adds arbitrary error messages to a page's validation, where each message becomes a validator
 * that always reports invalid, so Page.IsValid turns false and a validation summary can list it.
 */
using System.Web.UI;

namespace UtilityWeb
{
  public class DJErrorSummary : IValidator
  {
    public static void AddError(string message, Page page)
    {
      DJErrorSummary ev = new DJErrorSummary(message);
      page.Validators.Add((IValidator)ev);
    }

    public static void AddError(string[] message, Page page)
    {
      for (int i = 0; i < message.Length; i++)
      {
        DJErrorSummary ev = new DJErrorSummary(message[i]);
        page.Validators.Add((IValidator)ev);
      }
    }


    string _message;
    private DJErrorSummary(string message) { _message = message; }

    public string ErrorMessage
    {
      get { return _message; }
      // Setters ignore writes and Validate is empty, so each entry stays invalid.
      set { }
    }

    public bool IsValid
    {
      get { return false; }
      set { }
    }

    public void Validate() { }
  }
}
