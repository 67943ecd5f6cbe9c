/*
 * Data contracts for comments on a task: a single comment with its author's names, and a list
 * wrapper sent under the task_comments key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APITaskComments
    {
        [DataMember(Name = "task_comments")]
        public List<APITaskComment> TaskComments { get; set; }
    }

    [DataContract]
    public class APITaskComment
    {
        /// <summary>
        /// A non-nullable int, so a new comment with no id arrives as 0.
        /// </summary>
        [DataMember(Name = "comment_id")]
        public int CommentId { get; set; }

        [Required, DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [DataMember(Name = "comment_desc")]
        public string CommentDesc { get; set; }

        /// <summary>
        /// The creation date is a plain string; its format is set by whoever fills it in.
        /// </summary>
        [DataMember(Name = "create_date")]
        public string CreateDate { get; set; }

        [Required, DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        /// <summary>
        /// The full name is a separate member from the first and last names, and nothing here keeps
        /// the three in step.
        /// </summary>
        [DataMember(Name = "full_name")]
        public string FullName { get; set; }

        [DataMember(Name = "first_name")]
        public string FirstName { get; set; }

        [DataMember(Name = "last_name")]
        public string LastName { get; set; }
    }
}
