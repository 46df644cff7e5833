<%@ Control Language="C#" Inherits="UserControls_ucBreadCrumb" %>
<asp:Panel ID="pnlFile" runat="server" Visible="false" style="display:inline">File: <asp:LinkButton ID="hylBCFile" runat="server" CommandName="NavToFile" OnClick="Navigate_Click" /></asp:Panel>
<asp:Panel ID="pnlCashLetter" runat="server" Visible="false" style="display:inline">&gt; Cash letter: <asp:LinkButton ID="hylBCCashLetter" runat="server" CommandName="NavToCashLetter" OnClick="Navigate_Click" /></asp:Panel>
<asp:Panel ID="pnlBundle" runat="server" Visible="false" style="display:inline">&gt; Bundle: <asp:LinkButton ID="hylBCBundle" runat="server" CommandName="NavToBundle" OnClick="Navigate_Click" /></asp:Panel>
<asp:Panel ID="pnlItem" runat="server" Visible="false" style="display:inline">&gt; Item: <asp:LinkButton ID="hylBCItem" runat="server" /></asp:Panel>
