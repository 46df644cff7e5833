<%@ Page Language="C#" Inherits="ImagePrint" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Item Images</title></head>
<body style="font-family: Arial, sans-serif; font-size: 13px">
<form id="form1" runat="server">
<asp:Label ID="LabelFileInfo" runat="server" /><br />
<asp:Image ID="ImageFront" runat="server" AlternateText="Front" /><br />
<asp:Image ID="ImageRear" runat="server" AlternateText="Rear" />
</form>
</body>
</html>
