<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_RoleTest" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  Current user: <asp:Label ID="lblCurrentUser" runat="server" /><br />
  <asp:RadioButtonList ID="RadioButtonList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged" />
  Role: <asp:TextBox ID="TextBox1" runat="server" />
  <asp:Button ID="btnCheck" runat="server" Text="Check" OnClick="btnCheck_Click" /><br />
  <asp:Label ID="lblResults" runat="server" />
</asp:Content>
