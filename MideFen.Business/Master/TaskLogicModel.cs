/*
 * Plain data carriers for task work, nested inside TaskLogicModel, alongside an empty partial
 * TaskLogic. They hold search filters, action outcomes, mail settings, calendar saves and
 * reservation outcomes, and have no behavior of their own.
 */
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Data.Entity;
using System.Web;
using System.Web.UI;
using MideFen.Library;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
    }

    public class TaskLogicModel
    {
        /// <summary>
        /// Most filters are strings, dates included, so parsing and blank handling fall to whoever
        /// reads them; only TaskProcessIds, AssignAccId, the flags, page, size and Criteria are
        /// typed.
        /// </summary>
        public class TaskSearchModel
        {
            public string TaskId { get; set; }
            public string TaskProcessId { get; set; }

            public string InsurerId { get; set; }

            public string TaskTypeId { get; set; }
            public string[] TaskTypeIds { get; set; }

            public string DepartmentId { get; set; }
            public int[] TaskProcessIds { get; set; }
            public string NotTaskProcessId { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }

            public Guid AssignAccId { get; set; }
            public bool HaveSchedule { get; set; }
            public bool IsBikeIndy { get; set; }
            public int page { get; set; }
            public int size { get; set; }

            /// <summary>
            /// Leaves every property at its default: null strings and arrays, false flags, zero
            /// page and size, and null Criteria.
            /// </summary>
            public TaskSearchModel()
            {
            }

            public DateTime? Criteria { get; set; }

            public string RefBribefen { get; set; }

            public string InsureDepartmentId { get; set; }
        }

        public class TaskActionModel
        {
            public bool Success { get; set; }
            public Task Task { get; set; }
            public Guid? OldAssignAccId { get; set; }
            public bool IsSendPush { get; set; }
            public int TotalAssign { get; set; }
            public string TaskId { get; set; }
            /// <summary>
            /// PushType and PushTypeGCM are different enum types from two notification classes, so
            /// one cannot be assigned to the other without a conversion.
            /// </summary>
            public Utility.FCMNotification.EPushType PushType { get; set; }

            public Utility.PushNotification.EPushType PushTypeGCM { get; set; }
        }

        public class TaskMailModel
        {
            /// <summary>
            /// IsSendMail is text, not a bool, so any check on it compares strings.
            /// </summary>
            public string IsSendMail { get; set; }
            /// <summary>
            /// Holding this HttpContext ties the model to the request that filled it.
            /// </summary>
            public System.Web.HttpContext HttpContext { get; set; }
            public string TopicMail { get; set; }
            public string ContentMail { get; set; }
            public string TemplateId { get; set; }
            public string toEmails { get; set; }
            public string toCCs { get; set; }
        }

        public class TaskCalendarSave
        {
            public string TaskId { get; set; }

            public string SectionId { get; set; }
        }

        public class TaskActionWorkApprovalReservationModel
        {
            public bool Success { get; set; }
            public string Message { get; set; }
            public string ReservationBy { get; set; }
        }
    }
}
