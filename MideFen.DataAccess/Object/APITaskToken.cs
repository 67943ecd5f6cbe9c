/*
 * Data contract that links a token code to a task, with an id of its own.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APITaskToken
    {
        [DataMember(Name = "task_token_id")]
        public string TaskTokenId { get; set; }

        [DataMember(Name = "token_code")]
        public string TokenCode { get; set; }

        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }
    }
}
