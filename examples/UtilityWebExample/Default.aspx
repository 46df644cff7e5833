<%@ Page Language="C#" %>
<%-- UtilityWeb example: each control and helper of the library that the GaltaVia app does not use. --%>
<script runat="server">
    static readonly string[] Colors = { "Red", "Green", "Blue" };

    protected void Page_Load(object sender, EventArgs e)
    {
        UtilityWeb.MenuLoader menu = new UtilityWeb.MenuLoader(mnuExample);
        menu.LoadItem("UtilityWeb example", "Default.aspx");
        menu.LoadItem("GaltaVia", "/AMP/X9BrowseDocument.aspx");
        menu.MenuSelector();
        UtilityWeb.DJErrorSummary.AddError("DJErrorSummary: an error the page added.", Page);
        lblPosted.Text = Request.Form["Posted"];
    }

    protected void btnSave_Click(object sender, ImageClickEventArgs e)
    {
        UtilityWeb.RemoteFormPost post = new UtilityWeb.RemoteFormPost();
        post.Url = "Default.aspx";
        post.Add("Posted", "RemoteFormPost: " + txtAmount.Text);
        post.Post();
    }
</script>
<html>
<head runat="server"><title>UtilityWeb example</title></head>
<body>
<script type="text/javascript" src="../Scripts/UtilityWeb.js"></script>
<form id="form1" runat="server">
  <asp:Menu ID="mnuExample" runat="server" />
  <asp:ValidationSummary ID="vsErrors" runat="server" />
  <asp:Label ID="lblPosted" runat="server" />
  <dj:DJPanel ID="pnlExample" runat="server" Text="DJPanel" PanelOneID="pnlLists">
    <asp:Panel ID="pnlLists" runat="server">
      <dj:DJBulletedList ID="blColors" runat="server" AutoDataBind="true" DataSource='<%$ Code: Colors %>' />
      <dj:DJCheckBoxList ID="cblColors" runat="server" AutoDataBind="true" DataSource='<%$ Code: Colors %>' />
      <dj:DJRadioButtonList ID="rblColors" runat="server" AutoDataBind="true" DataSource='<%$ Code: Colors %>' />
      <dj:DJDropDownList ID="ddlColors" runat="server" AutoDataBind="true" DataSource='<%$ Code: Colors %>' ShowProgressOnClick="true" />
      <dj:DJListBox ID="lbColors" runat="server" AutoDataBind="true" DataSource='<%$ Code: Colors %>' />
    </asp:Panel>
  </dj:DJPanel>
  <dj:DJCheckBox ID="chkConfirm" runat="server" Text="DJCheckBox" AfterCheckedConfirm="Check it?" />
  <dj:DJTextBox ID="txtAmount" runat="server" ValidInput="Integer" Text="42" />
  <dj:DJHoverButton ID="btnSave" runat="server" ImageUrl="~/Images/save.gif" CommandName="Update" OnClick="btnSave_Click" />
  <dj:DJHoverClientButton ID="btnHello" runat="server" Src="~/Images/hello.gif" Alt="DJHoverClientButton" ClientSideClickFunction="alert('DJHoverClientButton')" />
  <asp:Image ID="imgChecked" runat="server" AlternateText="CheckBoxView" ImageUrl='<%$ Code: UtilityWeb.CheckBoxView.ShowCheckImage(true) %>' />
</form>
</body>
</html>
