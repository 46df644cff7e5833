<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9DefineUsers" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Label ID="lblErrorMessage" runat="server" ForeColor="Red" Visible="false" EnableViewState="false" /><br />
  <asp:Button ID="btnManageUsers" runat="server" Text="Manage Users" OnClick="btnManageUsers_Click" />
  <asp:Button ID="btnAdministration" runat="server" Text="Site Settings" OnClick="btnAdministration_Click" />
  <asp:Button ID="btnRefresh" runat="server" Text="Refresh" Visible="false" OnClick="btnRefresh_Click" />
  <asp:Panel ID="pnlUserManagement" runat="server">
    <asp:GridView ID="gvUsers" runat="server" AutoGenerateColumns="false" DataKeyNames="UserName" OnSelectedIndexChanged="gvUsers_SelectedIndexChanged">
      <Columns>
        <asp:CommandField ShowSelectButton="true" SelectText="Edit" />
        <asp:BoundField DataField="UserName" HeaderText="User" />
        <asp:BoundField DataField="Email" HeaderText="Email" />
        <asp:CheckBoxField DataField="IsApproved" HeaderText="Active" />
      </Columns>
    </asp:GridView>
    <asp:Button ID="btnNewUser" runat="server" Text="New User" OnClick="btnNewUser_Click" />
    <asp:Panel ID="pnlUser" runat="server" Visible="false">
      User: <asp:TextBox ID="txtUserName" runat="server" ReadOnly="true" />
      Email: <asp:TextBox ID="txtEmail" runat="server" /> <asp:CheckBox ID="chkActive" runat="server" Text="Active" />
      <asp:Button ID="btnSaveChanges" runat="server" Text="Save" OnClick="btnSaveChanges_Click" />
      <asp:Button ID="btnCancelEditUser" runat="server" Text="Cancel" OnClick="btnCancelEditUser_Click" />
      <asp:Button ID="btnDeleteUser" runat="server" Text="Delete" OnClick="btnDeleteUser_Click" />
      <asp:Button ID="btnChangePassword" runat="server" Text="Set Password" OnClick="btnChangePassword_Click" />
      <asp:Panel ID="pnlPassword" runat="server" Visible="false">
        Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
        Confirm: <asp:TextBox ID="txtPasswordConfirm" runat="server" TextMode="Password" />
        <asp:Button ID="btnSavePassword" runat="server" Text="Save Password" OnClick="btnSavePassword_Click" />
        <asp:Button ID="btnCancelPasswordChange" runat="server" Text="Cancel" OnClick="btnCancelPasswordChange_Click" />
      </asp:Panel>
    </asp:Panel>
    <asp:Panel ID="pnlNewUser" runat="server" Visible="false">
      User: <asp:TextBox ID="txtNewUserName" runat="server" /> Email: <asp:TextBox ID="txtNewUserEmail" runat="server" />
      Password: <asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /> <asp:CheckBox ID="chkNewActive" runat="server" Text="Active" />
      <asp:Button ID="btnCreateNewUser" runat="server" Text="Create" OnClick="btnCreateNewUser_Click" />
      <asp:Button ID="btnCancelNewUser" runat="server" Text="Cancel" OnClick="btnCancelNewUser_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlRoles" runat="server" Visible="false">Roles: <asp:CheckBoxList ID="cblRoles" runat="server" RepeatDirection="Horizontal" /></asp:Panel>
  </asp:Panel>
  <asp:Panel ID="pnlAdministration" runat="server" Visible="false">
  <table>
    <tr><td>Import folder</td><td><asp:Panel ID="pnlDisplayUploadPath" runat="server"><asp:Label ID="lblUploadPath" runat="server" /> <asp:Button ID="btnChangeUploadPath" runat="server" Text="Change" OnClick="btnChangeUploadPath_Click" /></asp:Panel>
      <asp:Panel ID="pnlEditUploadPath" runat="server" Visible="false"><asp:TextBox ID="txtUploadPath" runat="server" /> <asp:Button ID="btnSaveUploadChange" runat="server" Text="Save" OnClick="btnSaveUploadChange_Click" /> <asp:Button ID="btnCancelUploadChange" runat="server" Text="Cancel" OnClick="btnCancelUploadChange_Click" /></asp:Panel></td></tr>
    <tr><td>Company name</td><td><asp:Panel ID="pnlDisplayCompanyName" runat="server"><asp:Label ID="lblCompanyName" runat="server" /> <asp:Button ID="btnChangeCompanyName" runat="server" Text="Change" OnClick="btnChangeCompanyName_Click" /></asp:Panel>
      <asp:Panel ID="pnlEditCompanyName" runat="server" Visible="false"><asp:TextBox ID="txtCompanyName" runat="server" /> <asp:Button ID="btnSaveCompanyName" runat="server" Text="Save" OnClick="btnSaveCompanyName_Click" /> <asp:Button ID="btnCancelCompanyName" runat="server" Text="Cancel" OnClick="btnCancelCompanyName_Click" /></asp:Panel></td></tr>
    <tr><td>Company logo</td><td><asp:Panel ID="pnlDisplayCompanyLogo" runat="server"><asp:Label ID="lblCompanyLogo" runat="server" /> <asp:Button ID="btnChangeCompanyLogo" runat="server" Text="Change" OnClick="btnChangeCompanyLogo_Click" /></asp:Panel>
      <asp:Panel ID="pnlEditCompanyLogo" runat="server" Visible="false"><asp:TextBox ID="txtCompanyLogo" runat="server" /> <asp:Button ID="btnSaveCompanyLogo" runat="server" Text="Save" OnClick="btnSaveCompanyLogo_Click" /> <asp:Button ID="btnCancelCompanyLogo" runat="server" Text="Cancel" OnClick="btnCancelCompanyLogo_Click" /></asp:Panel></td></tr>
    <tr><td>Created by</td><td><asp:Panel ID="pnlDisplayCreatedBy" runat="server"><asp:Label ID="lblCreatedBy" runat="server" /> <asp:Button ID="btnChangeCreatedBy" runat="server" Text="Change" OnClick="btnChangeCreatedBy_Click" /></asp:Panel>
      <asp:Panel ID="pnlEditCreatedBy" runat="server" Visible="false"><asp:TextBox ID="txtCreatedBy" runat="server" /> <asp:Button ID="btnSaveCreatedBy" runat="server" Text="Save" OnClick="btnSaveCreatedBy_Click" /> <asp:Button ID="btnCancelCreatedBy" runat="server" Text="Cancel" OnClick="btnCancelCreatedBy_Click" /></asp:Panel></td></tr>
    <tr><td>Logoff timer (minutes)</td><td><asp:Panel ID="pnlDisplayLogoffTimer" runat="server"><asp:Label ID="lblLogoffTimer" runat="server" /> <asp:Button ID="btnChangeLogoffTimer" runat="server" Text="Change" OnClick="btnChangeLogoffTimer_Click" /></asp:Panel>
      <asp:Panel ID="pnlEditLogoffTimer" runat="server" Visible="false"><asp:TextBox ID="txtLogoffTimer" runat="server" /> <asp:Button ID="btnSaveLogoffTimer" runat="server" Text="Save" OnClick="btnSaveLogoffTimer_Click" /> <asp:Button ID="btnCancelLogoffTimer" runat="server" Text="Cancel" OnClick="btnCancelLogoffTimer_Click" /></asp:Panel></td></tr>
    <tr><td>Menu direction</td><td><asp:Panel ID="pnlDisplayMenuDirection" runat="server"><asp:Label ID="lblMenuDirection" runat="server" /> <asp:Button ID="btnChangeMenuDirection" runat="server" Text="Change" OnClick="btnChangeMenuDirection_Click" /></asp:Panel>
      <asp:Panel ID="pnlEditMenuDirection" runat="server" Visible="false"><asp:DropDownList ID="ddlMenuDirection" runat="server"><asp:ListItem>Horizontal</asp:ListItem><asp:ListItem>Vertical</asp:ListItem></asp:DropDownList> <asp:Button ID="btnSaveMenuDirection" runat="server" Text="Save" OnClick="btnSaveMenuDirection_Click" /> <asp:Button ID="btnCancelMenuDirection" runat="server" Text="Cancel" OnClick="btnCancelMenuDirection_Click" /></asp:Panel></td></tr>
  </table>
  </asp:Panel>
</asp:Content>
