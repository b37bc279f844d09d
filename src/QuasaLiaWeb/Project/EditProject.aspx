<%@ Page Language="C#" Inherits="Project_EditProject" %>
<%@ Register Src="~/Account/UserControls/ProjectMoney.ascx" TagPrefix="uc" TagName="ProjectMoney" %>
<%@ Import Namespace="System.Data" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<% QuasaLia.WAModel.Projects.Project p = CurrentProject ?? new QuasaLia.WAModel.Projects.Project(); %>
<uc:ProjectMoney ID="PM1" runat="server" />
<h1><asp:Label ID="lblProjectName" runat="server" /></h1>
<p><asp:Label ID="lblProjectAddr" runat="server" /> | <asp:Label ID="lblCategory" runat="server" /> | <asp:Label ID="lblEditor" runat="server" /></p>
<h2>描述</h2><asp:Label ID="lblDescFAQ" runat="server" /><br />
<textarea name="ProjectDesc"><%: p.Description %></textarea><textarea name="ProjectDescDetail"><%: p.DetailDesc %></textarea>
视频 <input name="VideoCode" value="<%: p.VideoCode %>" />
<h2>照片</h2><input type="file" name="ProjectAvatar" /><button type="button" onclick="upload()">上传</button><br />
<asp:Image ID="image280X210" runat="server" /><asp:Image ID="image200x150" runat="server" /><asp:Image ID="image140x105" runat="server" /><asp:Image ID="image105x80" runat="server" />
<iframe name="uploadFrame" hidden></iframe>
<h2>回报</h2><asp:Label ID="lblRewardFAQ" runat="server" />
<% if (RewardInfoDT != null) foreach (DataRow r in RewardInfoDT.Rows) { %>
<p class="reward"><input type="hidden" data-f="rewardid" value="<%: r["RewardID"] %>" /><input data-f="amount" value="<%: r["Amount"] %>" /><input data-f="description" value="<%: r["Description"] %>" /><input data-f="quantity" value="<%: r["Quantity"] %>" /><%: r["BackCount"] %>人支持</p>
<% } %>
<p class="reward"><input type="hidden" data-f="rewardid" value="0" /><input data-f="amount" /><input data-f="description" /><input data-f="quantity" /></p>
<h2>FAQ</h2><asp:Label ID="lblFAQINFO" runat="server" />
<% if (FAQInfoDT != null) foreach (DataRow r in FAQInfoDT.Rows) { %>
<p class="faq"><input data-f="title" value="<%: r["QuestionTitle"] %>" /><input data-f="answer" value="<%: r["Answer"] %>" /></p>
<% } %>
<p class="faq"><input data-f="title" /><input data-f="answer" /></p>
<h2>广告</h2><asp:Label ID="lblADFAQINFO" runat="server" />
<% if (ADInfoDT != null) foreach (DataRow r in ADInfoDT.Rows) { %>
<p class="ad"><input data-f="toolPhotoAddr" value="<%: r["Addr"] %>" /></p>
<% } %>
<p class="ad"><input data-f="toolPhotoAddr" /></p>
<textarea name="ADContent"><%: p.ADContent %></textarea><input name="ADForwardPhotoAddr" value="<%: p.ADPhoto %>" />
<h2>邮件</h2><asp:Label ID="lblEMAILFAQINFO" runat="server" />
<textarea name="BackEmailContent"><%: p.BackEmail %></textarea><textarea name="CancelEmailContent"><%: p.CancelEmail %></textarea>
<p><asp:Label ID="lblProjectOwnerMessage1" runat="server" /><asp:TextBox ID="txtMessageContent" runat="server" /></p>
<input type="hidden" name="RewardInfo" /><input type="hidden" name="FAQInfo" /><input type="hidden" name="ADInfo" />
<input type="submit" value="保存" />
</form>
<script>
var form = document.forms[0];
function rows(c) {
    var a = [];
    document.querySelectorAll('.' + c).forEach(function (row) {
        var o = {}, v = '';
        row.querySelectorAll('[data-f]').forEach(function (i) { o[i.dataset.f] = i.value; if (i.type != 'hidden') v += i.value; });
        if (v) a.push(o);
    });
    return JSON.stringify(a);
}
form.onsubmit = function () { form.RewardInfo.value = rows('reward'); form.FAQInfo.value = rows('faq'); form.ADInfo.value = rows('ad'); };
function upload() {
    form.enctype = 'multipart/form-data'; form.target = 'uploadFrame'; form.submit();
    form.enctype = 'application/x-www-form-urlencoded'; form.target = '';
}
function callbackUpload(paths) {
    image280X210.src = paths.fileName280X210path; image200x150.src = paths.fileName200X150path;
    image140x105.src = paths.fileName140X105path; image105x80.src = paths.fileName105X80path;
}
</script>
</body>
</html>
