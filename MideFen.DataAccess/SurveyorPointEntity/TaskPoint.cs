/*
 * Defines the point record for one task and one member. It holds the summary point and the level
 * and rate bonuses, plus navigations to the task's events, its rate and the member's level.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.SurveyorPointEntity
{
    public class TaskPoint
    {
        public int TranID { get; set; }
        public string TaskID { get; set; }
        public Guid MemberID { get; set; }
        public string MemberName { get; set; }
        public int TaskSummaryPoint { get; set; }
        public int TaskRateID { get; set; }
        public int LevelOfMemberID { get; set; }
        public int PointOfLevel { get; set; }
        public int BonusOfLevelMember { get; set; }
        public int BonusOfTaskRate { get; set; }
        public bool? isCalculate { get; set; }
        /// <summary>
        /// While this is null, the record belongs to no PointOfMonth row. PointOfMonthConfig uses
        /// this value as the key back to the month.
        /// </summary>
        public int? PointOfMonthID { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }

        public virtual List<TaskEventList> TaskEvents { get; set; }
        public virtual TaskRate TaskRate { get; set; }
        public virtual LevelOfMember LevelOfMember { get; set; }
        public string TaskTypeName { get; set; }
        public string TaskTypeID { get; set; }
        public bool? IsCountryside { get; set; }
    }
}
