<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>我的项目 - 星火众筹</title></head>
<body>
<ul>
<% foreach (System.Data.DataRow r in new QuasaLia.WADAL.Projects.Project().GetList("1=1 order by ProjectID").Tables[0].Rows) { %>
<li><a href="../Project/EditProject.aspx?ProjectID=<%: r["ProjectID"] %>"><%: r["ProjectName"] %></a></li>
<% } %>
</ul>
</body>
</html>
