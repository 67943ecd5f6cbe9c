/*
 * Pairs a required account id with a summary-of-case payload. Only the account id is checked by
 * DataAnnotations validation.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APISummaryOfCaseRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "summary_of_case")]
        public APISummaryOfCase SummaryOfCase { get; set; }
    }
}
