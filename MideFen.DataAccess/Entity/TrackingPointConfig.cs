/*
 * Records location points for an account in the TrackingPoint table: a generated integer id, the
 * account Guid, latitude and longitude as strings, and a creation time. The properties map to
 * snake_case columns, with the id as an identity key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TrackingPoint
    {
        public int TrackingId { get; set; }
        public Guid AccId { get; set; }
        /// <summary>
        /// Coordinates are strings, so EF checks no numeric range or format, and callers must parse
        /// them before any arithmetic.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        /// <summary>
        /// A non-nullable DateTime: if it is left unset, the value sent is DateTime.MinValue.
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
    public class TrackingPointConfig : EntityTypeConfiguration<TrackingPoint>
    {
        public TrackingPointConfig()
        {

            // Table & Column Mappings
            this.ToTable("TrackingPoint");
            // The database generates this id on insert, and EF reads it back into the entity after
            // SaveChanges.
            Property(t => t.TrackingId).HasColumnName("tracking_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.AccId).HasColumnName("acc_id");
            Property(t => t.Latitude).HasColumnName("latitude");
            Property(t => t.Longitude).HasColumnName("longitude");
            Property(t => t.CreateDate).HasColumnName("create_date");

            // Primary Key
            this.HasKey(t => t.TrackingId);
        }
    }
}
