/*
 * Maps vehicle rows to tbtradvertisecar, keyed by the pair of TRAdvertiseCarID and Type, so one ID
 * can have several rows that differ by Type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.MySqlEntity
{
    public class TRAdvertiseCar
    {
        public int TRAdvertiseCarID { get; set; }
        public string CarRegNo { get; set; }
        public int Type { get; set; }
        public string ChassisNo { get; set; }
    }

    public class TRAdvertiseCarConfig : EntityTypeConfiguration<TRAdvertiseCar>
    {
        public TRAdvertiseCarConfig()
        {
            // Table & Column Mappings
            this.ToTable("tbtradvertisecar");
            // The ID reads from the tbTRAdvertiseCarID column; as part of a composite key it is
            // not store-generated by convention and must be set by the caller.
            this.Property(t => t.TRAdvertiseCarID).HasColumnName("tbTRAdvertiseCarID");
            this.Property(t => t.Type).HasColumnName("Type");
            this.Property(t => t.CarRegNo).HasColumnName("Car_RegNo");
            this.Property(t => t.ChassisNo).HasColumnName("ChassisNo");

            // Primary Key
            this.HasKey(t => new { t.TRAdvertiseCarID, t.Type });
        }
    } 
}
