/*
 * Records one step of a task: the task process it carries, an optional account, coordinates as
 * text, and a create date. TaskProcessLogConfig has the database generate Id, requires taskProcess
 * and lets account be null, while TaskDamageValueConfig ties taskId to a required task.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskProcessLog
    {

        public int Id { get; set; }
        public string taskId { get; set; }
        public Nullable<Guid> accId { get; set; }
        public int taskProcessId { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public string createBy { get; set; }
        public virtual AccountProfile account { get; set; }
        public virtual TaskProcess taskProcess { get; set; }
    }
}
