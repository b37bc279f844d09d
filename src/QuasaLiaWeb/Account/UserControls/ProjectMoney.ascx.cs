public partial class Account_UserControls_ProjectMoney : System.Web.UI.UserControl
{
}
