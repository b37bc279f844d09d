/*
 * Lets a user edit one stored project's rewards, FAQ entries, ad photos, description and email
 * texts, and upload its picture. Page_Load picks among three kinds of request. A post that carries
 * RewardInfo JSON and no ProjectAvatar file saves the whole edit in one transaction and then
 * redirects. A post with a ProjectAvatar file stores that picture and its resized copies. A first
 * GET with ProjectID loads the project into ViewState and fills the labels. Both posts depend on
 * CurrentProject and RewardInfoDT having been put in ViewState by that first load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Transactions;
using QuasaLia.WAModel.Projects;
using QuasaLia.WADAL.Projects;
using FastJSON;
using System.Drawing;
using System.Drawing.Imaging;
using WACommon.Web;

public partial class Project_EditProject : System.Web.UI.Page
{
    /// <summary>
    /// New data-access objects are created with each page instance, so no state carries over
    /// between requests.
    /// </summary>
    private QuasaLia.WADAL.Projects.ProjectReward rewardDAL = new QuasaLia.WADAL.Projects.ProjectReward();
    private QuasaLia.WADAL.Projects.Project projectDAL = new QuasaLia.WADAL.Projects.Project();
    private QuasaLia.WADAL.Projects.ProjectFAQ faqDAL = new QuasaLia.WADAL.Projects.ProjectFAQ();
    private QuasaLia.WADAL.Projects.ProjectADPhoto adDAL = new QuasaLia.WADAL.Projects.ProjectADPhoto();
    private QuasaLia.WADAL.Projects.ProjectProposal proposalDAL = new QuasaLia.WADAL.Projects.ProjectProposal();
    private QuasaLia.WADAL.Projects.ProjectCreationCode pccDAL = new QuasaLia.WADAL.Projects.ProjectCreationCode();
    private QuasaLia.WADAL.Common.Location locDAL = new QuasaLia.WADAL.Common.Location();
    private QuasaLia.WADAL.Management.PageMaintenance pageDAL = new QuasaLia.WADAL.Management.PageMaintenance();

    /// <summary>
    /// Kept in ViewState, so the project model must be serializable. The save and upload branches
    /// read it without checking, and they throw NullReferenceException if the first load never set
    /// it.
    /// </summary>
    public QuasaLia.WAModel.Projects.Project CurrentProject
    {

        get { return ViewState["CurrentProject"] as QuasaLia.WAModel.Projects.Project; }
        set { ViewState["CurrentProject"] = value; }

    }

    /// <summary>
    /// 报酬信息
    /// </summary>
    public DataTable RewardInfoDT
    {
        // The reward rows as they were when the page was first shown. The save postback compares
        // against this snapshot to find rewards the user removed.
        get { return ViewState["RewardInfoDT"] as DataTable; }
        private set { ViewState["RewardInfoDT"] = value; }
    }

    /// <summary>
    /// 项目FAQ信息
    /// </summary>
    public DataTable FAQInfoDT { get; private set; }

    /// <summary>
    /// 项目广告信息
    /// </summary>
    public DataTable ADInfoDT { get; private set; }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.Title = "编辑项目 - 星火众筹";
        }

        // The save branch. Request.Files returns null when no file was posted under that key,
        // which keeps the save branch separate from the picture upload.
        if (Request["RewardInfo"] != null && Request.Files["ProjectAvatar"] == null)
        {
            // These only change CurrentProject in memory. The changes reach the database through
            // projectDAL.Update at the end of the transaction.
            SetDescription();
            SetADInfo();
            SetEmailInfo();

            String rewardInfo = Request["RewardInfo"];
            List<RewardJSONEditView> rewardEdit = JSON.parse<List<RewardJSONEditView>>(rewardInfo);

            String faqInfo = Request["FAQInfo"];
            List<FAQJSONView> faqEdit = JSON.parse<List<FAQJSONView>>(faqInfo);

            String adInfo = Request["ADInfo"];
            List<ADView> adEdit = JSON.parse<List<ADView>>(adInfo);

            // If anything throws before ts.Complete, including the 403 below, the work done
            // through connections enlisted in this scope is rolled back.
            using (TransactionScope ts = new TransactionScope())
            {
                // Each stored reward whose RewardID is missing from the posted list is deleted.
                // For example, with stored ids 5 and 7 and posted ids 7 and 0, reward 5 is
                // deleted, 7 is updated and 0 is added. The ids are compared as strings.
                foreach (DataRow row in RewardInfoDT.Rows)
                {
                    bool exist = false;
                    foreach (RewardJSONEditView rew in rewardEdit)
                    {
                        if (row["RewardID"].ToString() == rew.rewardid.ToString())
                        {
                            exist = true;
                        }
                    }

                    if (!exist)
                    {
                        rewardDAL.Delete(Int32.Parse(row["RewardID"].ToString()));
                    }
                }

                foreach (RewardJSONEditView rew in rewardEdit)
                {
                    QuasaLia.WAModel.Projects.ProjectReward newRow = null;
                    // A rewardid of 0 marks a new reward. Any other id is loaded and must belong
                    // to the current project, or the 403 aborts the whole save.
                    if (rew.rewardid == 0)
                    {
                        newRow = new QuasaLia.WAModel.Projects.ProjectReward();
                    }
                    else
                    {
                        newRow = rewardDAL.GetModel(rew.rewardid);
                        if (newRow.ProjectID != CurrentProject.ProjectID) throw new HttpException(403, "Forbidden");
                    }
                    newRow.Amount = rew.amount;
                    newRow.Description = rew.description;
                    newRow.ProjectID = CurrentProject.ProjectID;
                    newRow.Quantity = rew.quantity;
                    // Picks Add or Update from the model's RewardID. For a loaded reward this is
                    // the stored id.
                    if (newRow.RewardID == 0)
                    {
                        rewardDAL.Add(newRow);
                    }
                    else
                    {
                        rewardDAL.Update(newRow);
                    }
                }

                // FAQ entries are replaced wholesale. Every stored row is deleted by its (Sequnce,
                // ProjectID) key, then the posted list is inserted.
                DataTable fr = faqDAL.GetList("ProjectID=" + CurrentProject.ProjectID).Tables[0];
                foreach (DataRow r in fr.Rows)
                {
                    int seq = Int32.Parse(r["Sequnce"].ToString());
                    int pid = Int32.Parse(r["ProjectID"].ToString());
                    faqDAL.Delete(seq, pid);
                }

                // Sequence numbers restart at 1 and follow the posted order. Three posted entries
                // get 1, 2 and 3, whatever their old numbers were.
                int count = 1;

                foreach (FAQJSONView faqrow in faqEdit)
                {
                    QuasaLia.WAModel.Projects.ProjectFAQ newfaqrow = new QuasaLia.WAModel.Projects.ProjectFAQ();
                    newfaqrow.Answer = faqrow.answer;
                    newfaqrow.LastUpdate = DateTime.Now;
                    newfaqrow.ProjectID = CurrentProject.ProjectID;
                    newfaqrow.QuestionTitle = faqrow.title;
                    newfaqrow.Sequnce = count;
                    count += 1;

                    faqDAL.Add(newfaqrow);
                }

                // Ad photos are replaced the same way. Rows are deleted by (ProjectID, Addr), then
                // re-added from the posted addresses.
                DataTable ar = adDAL.GetList("ProjectID=" + CurrentProject.ProjectID).Tables[0];
                foreach (DataRow row in ar.Rows)
                {
                    adDAL.Delete(Int32.Parse(row["ProjectID"].ToString()), row["Addr"].ToString());
                }
                foreach (ADView af in adEdit)
                {
                    QuasaLia.WAModel.Projects.ProjectADPhoto adprow = new QuasaLia.WAModel.Projects.ProjectADPhoto();
                    adprow.Addr = af.toolPhotoAddr;
                    adprow.ProjectID = CurrentProject.ProjectID;

                    adDAL.Add(adprow);
                }
                // The project row is written after its child rows, inside the same scope.
                projectDAL.Update(CurrentProject);

                ts.Complete();
            }

            // Response.Redirect with one argument ends the response, so the branches below never
            // run after a save.
            Response.Redirect("../Account/Settings.aspx?tab=projectlist");
        }

        if (Request.Files["ProjectAvatar"] != null)
        {
            // 头像
            UploadProjectPhoto();
        }

        if (!IsPostBack && Request["ProjectID"] != null)
        {
            QuasaLia.WAModel.Projects.Project project = projectDAL.GetModel(Int32.Parse(Request["ProjectID"]));
            this.CurrentProject = project;
            this.lblProjectName.Text = project.ProjectName;
            this.lblProjectAddr.Text = locDAL.GetLocationByCityID(project.CityCode);

            ShowProject();
        }
    }

    /// <summary>
    /// The base name is CreationCode, CategoryID and UserID joined together. For example, "A1", 3
    /// and 42 give "ProjectPics/A1342_Original.jpg" and "ProjectPics/A1342280X210.jpg", and a later
    /// upload overwrites the same files. The original is saved first, because the four resizes read
    /// it from disk.
    /// </summary>
    private void UploadProjectPhoto()
    {
        HttpPostedFile file = Request.Files["ProjectAvatar"];

        String tempRealPhotoAddr = "ProjectPics/" + CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "_Original.jpg";
        // Server.MapPath resolves a relative path against the current request's folder, so
        // ProjectPics sits beside this page.
        file.SaveAs(Server.MapPath(tempRealPhotoAddr));

        String tempPhotoAddr280X210 = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "280X210.jpg";
        String tempFullAddr280X210 = "ProjectPics/" + tempPhotoAddr280X210;
        ImageHelper.ResizeImages(Server.MapPath(tempRealPhotoAddr), Server.MapPath(tempFullAddr280X210), new Size(280, 210), 100);

        String tempPhotoAddr200X150 = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "200X150.jpg";
        String tempFullAddr200X150 = "ProjectPics/" + tempPhotoAddr200X150;
        ImageHelper.ResizeImages(Server.MapPath(tempRealPhotoAddr), Server.MapPath(tempFullAddr200X150), new Size(200, 150), 100);

        String tempPhotoAddr140X105 = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "140X105.jpg";
        String tempFullAddr140X105 = "ProjectPics/" + tempPhotoAddr140X105;
        ImageHelper.ResizeImages(Server.MapPath(tempRealPhotoAddr), Server.MapPath(tempFullAddr140X105), new Size(140, 105), 100);

        String tempPhotoAddr105X80 = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "105X80.jpg";
        String tempFullAddr105X80 = "ProjectPics/" + tempPhotoAddr105X80;
        ImageHelper.ResizeImages(Server.MapPath(tempRealPhotoAddr), Server.MapPath(tempFullAddr105X80), new Size(105, 80), 100);

        // Answers with a script that calls callbackUpload on the parent window and passes the
        // unmapped relative paths. This assumes the form was posted from inside a frame.
        // Response.End then stops the page so that no page markup follows the script.
        Response.Write("<script>parent.callbackUpload({\"fileName280X210path\":\"" + tempFullAddr280X210 + "\", \"fileName200X150path\":\"" + tempFullAddr200X150 + "\", \"fileName140X105path\":\"" + tempFullAddr140X105 + "\", \"fileName105X80path\":\"" + tempFullAddr105X80 + "\"});</script>");
        Response.End();
    }

    /// <summary>
    /// Controls declared here are bound by ID to the page markup.
    /// </summary>
    protected Account_UserControls_ProjectMoney PM1;

    protected System.Web.UI.WebControls.Image image280X210;
    protected System.Web.UI.WebControls.Image image200x150;
    protected System.Web.UI.WebControls.Image image140x105;
    protected System.Web.UI.WebControls.Image image105x80;

    protected Label lblProjectName;
    protected Label lblProjectAddr;
    protected Label lblCategory;
    protected Label lblEditor;

    protected Label lblDescFAQ;
    protected Label lblRewardFAQ;
    protected Label lblFAQINFO;
    protected Label lblADFAQINFO;
    protected Label lblEMAILFAQINFO;


    protected Label lblProjectOwnerMessage1;
    protected TextBox txtMessageContent;

    /// <summary>
    /// Loads the related rows into the three tables and fills the help labels from the
    /// page-maintenance entries stored under fixed keys. Only the first load calls it.
    /// </summary>
    private void ShowProject()
    {
        QuasaLia.WAModel.Projects.Project project = CurrentProject;

        // Assigning here stores the snapshot in ViewState for the later save. The "PR." prefix is
        // the table alias this query expects.
        RewardInfoDT = rewardDAL.GetListRewardWithBackInfo("PR.ProjectID=" + project.ProjectID);
        FAQInfoDT = faqDAL.GetList("ProjectID=" + project.ProjectID).Tables[0];
        ADInfoDT = adDAL.GetList("ProjectID=" + project.ProjectID).Tables[0];

        // Editor is shown in both lblEditor and lblProjectOwnerMessage1.
        lblEditor.Text = project.Editor;

        lblDescFAQ.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_DESCRIPTION_FAQ").Content;
        lblRewardFAQ.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_REWARD_FAQ").Content;
        lblEMAILFAQINFO.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_EMAIL_FAQ").Content;
        lblFAQINFO.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_FAQ_FAQ").Content;
        lblADFAQINFO.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_AD_FAQ").Content;

        lblCategory.Text = project.CategoryDesc;

        this.lblProjectOwnerMessage1.Text = project.Editor;
    }

    private void SetDescription()
    {
        // Form values are copied as posted. A missing field sets the property to null.
        CurrentProject.Description = Request["ProjectDesc"];
        CurrentProject.DetailDesc = Request["ProjectDescDetail"];
        CurrentProject.VideoCode = Request["VideoCode"];
    }

    private void SetADInfo()
    {
        // The ad photo address comes from the ADForwardPhotoAddr form field.
        CurrentProject.ADContent = Request["ADContent"];
        CurrentProject.ADPhoto = Request["ADForwardPhotoAddr"];
    }

    private void SetEmailInfo()
    {
        CurrentProject.BackEmail = Request["BackEmailContent"];
        CurrentProject.CancelEmail = Request["CancelEmailContent"];
    }
}

/// <summary>
/// The property names are lowercase to match the keys of the posted JSON. A rewardid of 0 means a
/// new reward.
/// </summary>
public class RewardJSONEditView
{
    public int rewardid { get; set; }
    public decimal amount { get; set; }
    public String description { get; set; }
    public int quantity { get; set; }
}

/// <summary>
/// A FAQ entry as posted. Its position in the list, not any field, decides its stored Sequnce.
/// </summary>
public class FAQJSONView
{
    public String title { get; set; }
    public String answer { get; set; }
}

/// <summary>
/// An ad photo as posted. Only the address is stored, with the project's ID.
/// </summary>
public class ADView
{
    public String toolPhotoAddr { get; set; }
}
