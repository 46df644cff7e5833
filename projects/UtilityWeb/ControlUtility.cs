/*
 * Helpers for web controls: a depth-first walk that calls the action on every descendant, visiting
 * children before their parent, and trimming a TextBox's text.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace UtilityWeb
{
  public class ControlUtility
  {
    public static void SearchControls(ControlCollection controls, Action<Control> action)
    {
      foreach (Control _control in controls)
      {
        if (_control.HasControls())
          SearchControls(_control.Controls, action);
        action(_control);
      }
    }

    public static void Trim(TextBox textBox)
    {
      textBox.Text = textBox.Text.Trim();
    }
  }
}
