/*
 * Request contract that sets the status of a record, identified by tradvertiseid, to a new
 * bribefen status id.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIUpdateTaskProcessBribeFen
    {
        [Required, DataMember(Name = "tradvertiseid")]
        public string TRAdvertiseId { get; set; }

        /// <summary>
        /// Because it is nullable, a missing status stays null and fails the Required check; a
        /// plain int would read as 0 and pass.
        /// </summary>
        [Required, DataMember(Name = "bribefen_status_id")]
        public int? BribeFenStatusId { get; set; }
    }
}
