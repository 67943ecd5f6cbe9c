/*
 * Responses that pair a result object, holding a success flag and a message, with policy data. The
 * list form adds criteria, a haveMore flag and a policies array, while the single form carries one
 * policy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class MTIAPITasksIntergrationResponse
    {
        [DataMember(Name = "result")]
        public MTIAPIResult Result { get; set; }

        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }

        /// <summary>
        /// This key is camelCase, unlike the snake_case keys elsewhere, so the incoming name must
        /// match it exactly.
        /// </summary>
        [DataMember(Name = "haveMore")]
        public bool HaveMore { get; set; }

        [DataMember(Name = "policies")]
        public List<MTIAPIPolicyDetail> Policies { get; set; }
    }

    [DataContract]
    public class MTIAPITaskIntergrationResponse
    {
        [DataMember(Name = "result")]
        public MTIAPIResult Result { get; set; }

        [DataMember(Name = "policy")]
        public MTIAPIPolicyDetail Policy { get; set; }
    }

    [DataContract]
    public class MTIAPIResult
    {
        [DataMember(Name = "success")]
        public Boolean Success { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
