/*
 * Holds one car party id as a string, under car_party_id.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APICarPartyResponse
    {
        [DataMember(Name = "car_party_id")]
        public string CarPartyId { get; set; }
    }
}
