<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="contact.aspx.cs" Inherits="MySite.page.Contact" %>

<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>联系我们</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>姓名：<asp:TextBox ID="txtUserName" runat="server" />
            <asp:RequiredFieldValidator ID="rfUserName" runat="server" ControlToValidate="txtUserName" ErrorMessage="请填写姓名" /></p>
        <p>电话：<asp:TextBox ID="txtPhone" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPhone" ErrorMessage="请填写电话" /></p>
        <p>邮箱：<asp:TextBox ID="txtEmail" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtEmail" ErrorMessage="请填写邮箱" /></p>
        <p>QQ：<asp:TextBox ID="txtQQ" runat="server" /></p>
        <p>意见：<asp:TextBox ID="txtOpinions" runat="server" TextMode="MultiLine" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtOpinions" ErrorMessage="请填写意见" /></p>
        <p><asp:Button ID="btnSave" runat="server" Text="提交" OnClick="btnSave_Click" /></p>
    </form>
</body>
</html>
