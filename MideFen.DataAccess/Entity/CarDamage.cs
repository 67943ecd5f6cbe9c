/*
 * Holds one car damage record: the picture part and its text, a damage level code, the task and
 * optional car party it belongs to, an active flag and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace MideFen.DataAccess.Entity
{
    public class CarDamage
    {
        public int CarDamageId { get; set; }
        public int PicturePartId { get; set; }  
        public string PicturePartText { get; set; }
        /// <summary>
        /// The navigation properties are virtual, so EF can override them in a proxy and load them
        /// lazily when lazy loading is enabled.
        /// </summary>
        public virtual PicturePart PicturePart { get; set; }
        public string DamageLevelCode { get; set; }
        public virtual DamageLevel DamageLevel { get; set; }
        public string TaskId { get; set; }    
        public Guid? CarPartyId { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public bool? IsActive { get; set; }     

    }
}
