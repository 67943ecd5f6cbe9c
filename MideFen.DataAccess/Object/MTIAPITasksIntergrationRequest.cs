/*
 * Request shapes that both send an integrate object holding key and secret strings. The list
 * request adds a criteria string, while the single-policy request instead sends a policy object
 * identified by a long id.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class MTIAPITasksIntergrationRequest
    {
        [DataMember(Name = "integrate")]
        public LORRIRIAIntegrate Integrate { get; set; }

        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }
    }

    [DataContract]
    public class MTIAPITaskIntergrationRequest
    {
        [DataMember(Name = "integrate")]
        public LORRIRIAIntegrate Integrate { get; set; }

        [DataMember(Name = "policy")]
        public LORRIRIABasePolicy Policy { get; set; }
    }

    [DataContract]
    public class LORRIRIAIntegrate
    {
        [DataMember(Name = "key")]
        public string Key { get; set; }

        [DataMember(Name = "secret")]
        public string Secret { get; set; }
    }

    [DataContract]
    public class LORRIRIABasePolicy
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }
    }
}
