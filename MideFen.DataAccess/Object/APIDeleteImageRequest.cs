/*
 * Delete request naming a picture by long id. A long is never null, so only AccId can fail
 * Required.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIDeleteImageRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required]
        [DataMember(Name = "picture_id")]
        public long PictureId { get; set; }
    }
}
