/*
 * Data contract for a task photo sent to the apps. The DataMember names set the wire keys, so
 * renaming a property leaves the format unchanged, but changing a Name changes it.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// A task photo as sent to the apps; filled from TaskPicture by EntityTransformExtensions.
    /// </summary>
    [DataContract]
    public class APITaskPicture
    {
        [DataMember(Name = "picture_id")]
        public long PictureId { get; set; }
        [DataMember(Name = "picture_parent_id")]
        public long? PictureParentId { get; set; }
        [DataMember(Name = "picture_type_id")]
        public string PictureTypeId { get; set; }
        [DataMember(Name = "picture_path")]
        public string PicturePath { get; set; }
        [DataMember(Name = "picture_name")]
        public string PictureName { get; set; }
        [DataMember(Name = "picture_desc")]
        public string PictureDesc { get; set; }
        /// <summary>
        /// Three states on the wire: true, false, or null when no decision is stored.
        /// </summary>
        [DataMember(Name = "picture_approve")]
        public bool? PictureApprove { get; set; }
        [DataMember(Name = "picture_notapprove")]
        public string PictureNotApprove { get; set; }
        [DataMember(Name = "damage_level_code")]
        public string DamageLevelCode { get; set; }
        [DataMember(Name = "sequence")]
        public int Sequence { get; set; }
        /// <summary>
        /// Coordinates travel as strings, copied unchanged from TaskPicture.
        /// </summary>
        [DataMember(Name = "latitude")]
        public string Latitude { get; set; }
        [DataMember(Name = "longitude")]
        public string Longitude { get; set; }
    }
}
