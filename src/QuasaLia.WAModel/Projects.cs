/*
 * Plain property bags that DbHelper.GetModel fills by matching property names to column names. The
 * data-access classes read them when binding insert and update parameters. Only Project is marked
 * Serializable.
 */
using System;

namespace QuasaLia.WAModel.Projects
{
    [Serializable]
    public class Project
    {
        /// <summary>
        /// GetModel sets values without conversion, so each property's type must match what its
        /// column returns.
        /// </summary>
        public int ProjectID { get; set; }
        public String ProjectName { get; set; }
        public String CityCode { get; set; }
        public int CategoryID { get; set; }
        /// <summary>
        /// Not a Project column: it is filled from the joined Category row and ignored by Update.
        /// </summary>
        public String CategoryDesc { get; set; }
        public int UserID { get; set; }
        public String CreationCode { get; set; }
        public String Editor { get; set; }
        public String Description { get; set; }
        public String DetailDesc { get; set; }
        public String VideoCode { get; set; }
        public String ADContent { get; set; }
        public String ADPhoto { get; set; }
        public String BackEmail { get; set; }
        public String CancelEmail { get; set; }
    }

    public class ProjectReward
    {
        public int RewardID { get; set; }
        public int ProjectID { get; set; }
        public decimal Amount { get; set; }
        public String Description { get; set; }
        public int Quantity { get; set; }
    }

    public class ProjectFAQ
    {
        public int ProjectID { get; set; }
        /// <summary>
        /// The spelling matches the column it maps to, so renaming the property breaks the mapping
        /// by name.
        /// </summary>
        public int Sequnce { get; set; }
        public String QuestionTitle { get; set; }
        public String Answer { get; set; }
        public DateTime LastUpdate { get; set; }
    }

    public class ProjectADPhoto
    {
        public int ProjectID { get; set; }
        public String Addr { get; set; }
    }
}
