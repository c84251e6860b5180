<%@ Page Language="C#" AutoEventWireup="false" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblMessage" runat="server" />
        <asp:TextBox ID="txtUserName" runat="server" />
        <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
        <asp:Button ID="ButtonSignIn" runat="server" OnClick="ButtonSignIn_Click" />
    </form>
</body>
</html>
