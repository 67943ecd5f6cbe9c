/*
 * Describes one injured person linked to a task by TaskId: identity, contact, hospital, accident
 * type and amount, address codes and audit fields. Lookup rows are reached through virtual
 * navigation properties, which Entity Framework can override to load them lazily.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class Wounded 
    {
        /// <summary>
        /// WoundedId fits the Entity Framework key convention of class name plus Id and is a Guid.
        /// </summary>
        public Guid WoundedId { get; set; }
        public string WoundedName { get; set; }
        /// <summary>
        /// Nullable, so a record may have no wounded type; WoundedType is the matching lookup row.
        /// </summary>
        public int? WoundedTypeId { get; set; }
        public virtual WoundedType WoundedType { get; set; }
        public string WoundedIdCard { get; set; }
        public string WoundedAge { get; set; }
        public string WoundedGender { get; set; }
        public string WoundedTel { get; set; }
        public string WoundedHospitalName { get; set; }
        public int? WoundedAccidentTypeId { get; set; }
        public virtual WoundedAccidentType WoundedAccidentType { get; set; }
        public double? WoundedAccidentAmount { get; set; }
        public string WoundedDescription { get; set; }
        public string TaskId { get; set; }
        /// <summary>
        /// IsActive and Sort are non-nullable, so a new instance starts as false and 0.
        /// </summary>
        public bool IsActive { get; set; }
        public int Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// The title, first and last name and address code fields sit beside WoundedName; nothing
        /// here keeps WoundedName in step with the parts.
        /// </summary>
        public string WoundedTitleCode { get; set; }
        public string WoundedFirstName { get; set; }
        public string WoundedLastName { get; set; }
        public string WoundedProvinceCode { get; set; }
        public string WoundedAmphurCode { get; set; }
        public string WoundedDistrictCode { get; set; }
        public string WoundedAddress { get; set; }
        public virtual TitleName WoundedTitle { get; set; }
        public virtual Province WoundedProvince { get; set; }
        public virtual Aumphur WoundedAmphur { get; set; }
        public virtual District WoundedDistrict { get; set; }

    }

}
