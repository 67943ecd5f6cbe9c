/*
 * Generic response envelope: a title, a message, a system error text, a string status code and a
 * typed result payload.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class BaseResult<T>
    {
        public BaseResult()
        {
            // Every new result starts with the string "200", so a caller that never sets a status
            // reports success.
            this.StatusCode = "200";
        }

        [DataMember(Name = "message_body")]
        public string Message { get; set; }

        [DataMember(Name = "system_error_message")]
        public string SystemErrorMessage { get; set; }

        [DataMember(Name = "status_code")]
        public string StatusCode { get; set; }

        [DataMember(Name = "result")]
        public T Result { get; set; }

        [DataMember(Name = "message_title")]
        public string Title { get; set; }
    }
}
