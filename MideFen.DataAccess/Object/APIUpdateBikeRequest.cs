using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Car details a bike surveyor corrects on a task; the values are copied into CarInfo.
    /// </summary>
    [DataContract]
    public class APIUpdateBikeRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required]
        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [DataMember(Name = "car_mile")]
        public string CarMile { get; set; }

        [DataMember(Name = "car_regis")]
        public string CarRegis { get; set; }

        [DataMember(Name = "car_brand_id")]
        public string CarBrandId { get; set; }

        [DataMember(Name = "car_model_id")]
        public string CarModelId { get; set; }
    }
}
