/*
 * Reads and writes projects, rewards, FAQ entries and advertising photos through DbHelper, one
 * class per table. Single rows come back as models through GetModel, which yields null when
 * nothing matches. Lists come back as DataSets or as a DataTable. Methods that take strWhere paste
 * that text verbatim after "where", so it must be a complete SQL condition such as "ProjectID =
 * 5". The other methods bind their values as numbered @p parameters.
 */
using System;
using System.Data;
using M = QuasaLia.WAModel.Projects;

namespace QuasaLia.WADAL.Projects
{
    public class Project
    {
        public M.Project GetModel(int ProjectID)
        {
            // The left join keeps projects that have no matching category, and CategoryDesc then
            // stays null in the model.
            return DbHelper.GetModel<M.Project>("select P.*, C.CategoryDesc from Project P left join Category C on C.CategoryID = P.CategoryID where P.ProjectID = @p0", ProjectID);
        }

        public void Update(M.Project m)
        {
            // ProjectID is @p0 and selects the row. Only the seven listed columns change, so name,
            // city, category, user and creation code stay untouched.
            DbHelper.Execute("update Project set Description=@p1, DetailDesc=@p2, VideoCode=@p3, ADContent=@p4, ADPhoto=@p5, BackEmail=@p6, CancelEmail=@p7 where ProjectID=@p0",
                m.ProjectID, m.Description, m.DetailDesc, m.VideoCode, m.ADContent, m.ADPhoto, m.BackEmail, m.CancelEmail);
        }

        public DataSet GetList(String strWhere)
        {
            return DbHelper.Query("select * from Project where " + strWhere);
        }
    }

    public class ProjectReward
    {
        public M.ProjectReward GetModel(int RewardID)
        {
            return DbHelper.GetModel<M.ProjectReward>("select * from ProjectReward where RewardID = @p0", RewardID);
        }

        public void Add(M.ProjectReward m)
        {
            DbHelper.Execute("insert into ProjectReward (ProjectID, Amount, Description, Quantity) values (@p0, @p1, @p2, @p3)", m.ProjectID, m.Amount, m.Description, m.Quantity);
        }

        public void Update(M.ProjectReward m)
        {
            DbHelper.Execute("update ProjectReward set Amount=@p1, Description=@p2, Quantity=@p3 where RewardID=@p0", m.RewardID, m.Amount, m.Description, m.Quantity);
        }

        public void Delete(int RewardID)
        {
            DbHelper.Execute("delete from ProjectReward where RewardID = @p0", RewardID);
        }

        public DataTable GetListRewardWithBackInfo(String strWhere)
        {
            // BackCount counts the ProjectBack rows that point at each reward, so a reward with no
            // backers gets 0. Ordering by RewardID keeps the list in a stable order.
            return DbHelper.Query("select PR.*, (select count(*) from ProjectBack B where B.RewardID = PR.RewardID) as BackCount from ProjectReward PR where " + strWhere + " order by PR.RewardID").Tables[0];
        }
    }

    public class ProjectFAQ
    {
        public DataSet GetList(String strWhere)
        {
            // Sequnce orders the FAQ entries, and together with ProjectID it also picks the entry
            // that Delete removes.
            return DbHelper.Query("select * from ProjectFAQ where " + strWhere + " order by Sequnce");
        }

        public void Add(M.ProjectFAQ m)
        {
            DbHelper.Execute("insert into ProjectFAQ (ProjectID, Sequnce, QuestionTitle, Answer, LastUpdate) values (@p0, @p1, @p2, @p3, @p4)", m.ProjectID, m.Sequnce, m.QuestionTitle, m.Answer, m.LastUpdate);
        }

        public void Delete(int Sequnce, int ProjectID)
        {
            DbHelper.Execute("delete from ProjectFAQ where Sequnce = @p0 and ProjectID = @p1", Sequnce, ProjectID);
        }
    }

    public class ProjectADPhoto
    {
        public DataSet GetList(String strWhere)
        {
            return DbHelper.Query("select * from ProjectADPhoto where " + strWhere);
        }

        public void Add(M.ProjectADPhoto m)
        {
            DbHelper.Execute("insert into ProjectADPhoto (ProjectID, Addr) values (@p0, @p1)", m.ProjectID, m.Addr);
        }

        public void Delete(int ProjectID, String Addr)
        {
            // A photo is identified by its project and address, and the delete removes every row
            // with that pair.
            DbHelper.Execute("delete from ProjectADPhoto where ProjectID = @p0 and Addr = @p1", ProjectID, Addr);
        }
    }

    public class ProjectProposal
    {
    }

    public class ProjectCreationCode
    {
    }
}
