/*
 * TextBox that trims changed text and, at render time, attaches client hooks for highlighting,
 * Enter blocking, keystroke filtering, a lookup popup and value-change detection. The properties
 * only record settings; Render turns them into attributes that call page script functions such as
 * HLTextBox, NoEnter and ShowLookUpDiv.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace UtilityWeb
{
  public class DJTextBox : TextBox
  {
    object _data;
    public object Data
    {
      get { return _data; }
      set { _data = value; }
    }

    bool _autoTrim = true;
    public bool AutoTrim
    {
      get { return _autoTrim; }
      set { _autoTrim = value; }
    }

    bool _forceValueChanged = false;
    public bool ForceValueChanged
    {
      get { return _forceValueChanged; }
      set { _forceValueChanged = value; }
    }

    private string _onValueChangedFunction;
    public string OnValueChanged
    {
      get { return _onValueChangedFunction; }
      set { _onValueChangedFunction = value; }
    }

    private string _valueField;
    public string ValueField
    {
      get { return _valueField; }
      set { _valueField = value; }
    }

    private string _lookUpDiv;
    public string LookUpDiv
    {
      get { return _lookUpDiv; }
      set { _lookUpDiv = value; }
    }


    /// <summary>
    /// Trims before raising TextChanged, so handlers see the trimmed value.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
      if (_autoTrim)
        Text = Text.Trim();
      base.OnTextChanged(e);
    }

    private bool showProgressOnClick = false;
    public bool ShowProgressOnClick
    {
      get { return showProgressOnClick; }
      set { showProgressOnClick = value; }
    }

    /// <summary>
    /// Write-only: "Decimal" and "Integer" right-align the box and limit keystrokes to digits and
    /// dot, or digits and minus; "Date" and any other value change nothing.
    /// </summary>
    public string ValidInput
    {
      set
      {
        switch (value)
        {
          case "Decimal":
            this.Style["text-align"] = "right";
            this.Attributes["onkeypress"] = "return NoEnter() && validVal(event,/[0-9.]/);";
            break;
          case "Integer":
            this.Style["text-align"] = "right";
            this.Attributes["onkeypress"] = "return NoEnter() && validVal(event,/[-0-9]/);";
            break;
          case "Date":
            break;
        }
      }
    }

    protected override void Render(HtmlTextWriter writer)
    {
      // Overwrites any CssClass set elsewhere, on every render.
      CssClass = "DJTextBox";

      Attributes["onmouseover"] = string.Format("HLTextBox('{0}')", ClientID);
      Attributes["onmouseout"] = string.Format("UnHLTextBox('{0}')", ClientID);

      // Enter is blocked only when ValidInput has not already set onkeypress.
      if (Attributes["onkeypress"] == null)
        Attributes.Add("onkeypress", "return NoEnter();");

      // With a LookUpDiv, the box becomes read-only and focusing it opens the lookup; LookUpDiv
      // and ValueField are inserted unquoted, as script expressions, and no onblur is set.
      if (string.IsNullOrEmpty(LookUpDiv))
      {
        Attributes["onfocus"] = string.Format("HideLookUpDiv();FocusTextBox('{0}');", ClientID);
        Attributes["onblur"] = string.Format("BlurTextBox('{0}')", ClientID);
      }
      else
      {
        ReadOnly = true;
        Attributes["onfocus"] = string.Format("HideLookUpDiv();FocusTextBox('{0}');ShowLookUpDiv(GetObject('{0}'),{1},{2});", ClientID, LookUpDiv, ValueField);
      }

      // The client can compare the current text with OriginalValue, the text at render time;
      // ForceValueChanged renders as "True" or "False".
      if (!string.IsNullOrEmpty(_onValueChangedFunction))
      {
        Attributes.Add("OnValueChanged", _onValueChangedFunction);
        Attributes.Add("OriginalValue", this.Text);
        Attributes.Add("ForceValueChanged", _forceValueChanged.ToString());
      }

      base.Render(writer);
    }

    protected override void CreateChildControls()
    {
      // The onchange call to the progress display is added here, before rendering.
      if (showProgressOnClick)
        Attributes.Add("onchange", "top.ShowProgress()");

      base.CreateChildControls();
    }

    /// <summary>
    /// The body is empty, so TextBox's own pre-render step does not run.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
    }
  }
}
