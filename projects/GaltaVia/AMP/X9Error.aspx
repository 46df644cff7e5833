<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9Error" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server" />
