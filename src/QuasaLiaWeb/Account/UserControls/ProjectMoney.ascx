<%@ Control Language="C#" Inherits="Account_UserControls_ProjectMoney" %>
