/*
 * Carries one comment on a task. TaskDamageValueConfig makes task_Id a required foreign key to
 * TaskDamageValue, so every saved comment must point at a task. Because accId and ReasonId are
 * nullable, the account and TaskReasons navigations may be empty, and being virtual, they can be
 * loaded on first access when lazy loading is on.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskComment
    {
        public int comment_Id { get; set; }
        public string task_Id { get; set; }
        public string commentDesc { get; set; }
        public bool isActive { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public Nullable<Guid> accId { get; set; }
        public virtual AccountProfile account { get; set; }
        public string comment_type_id { get; set; }
        public virtual TaskReason TaskReasons { get; set; }
        public Nullable<int> ReasonId { get; set; }

    }
}
