<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="X9ShowDBLog" %>
<%@ Register TagPrefix="uc" TagName="DBLogDisplay" Src="~/UserControls/ucDBLogDisplay.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <uc:DBLogDisplay ID="ucDBLogDisplay1" runat="server" />
</asp:Content>
