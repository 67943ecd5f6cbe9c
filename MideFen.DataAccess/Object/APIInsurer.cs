/*
 * Insurer reference with an id and English and Thai names, all strings, serialized under id,
 * name_en and name_th.
 */
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIInsurer
    {
        [DataMember(Name = "id")]
        public string InsurerId { get; set; }

        [DataMember(Name = "name_en")]
        public string InsurerNameEN { get; set; }

        [DataMember(Name = "name_th")]
        public string InsurerNameTH { get; set; }
    }
}
