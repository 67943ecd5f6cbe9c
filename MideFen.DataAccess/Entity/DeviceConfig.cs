/*
 * Maps Device to the Device table, naming each column and setting Id as the key.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class DeviceConfig : EntityTypeConfiguration<Device>
    {
        public DeviceConfig()
        {
            this.Property(t => t.Id).HasColumnName("id");
            this.Property(t => t.acc_id).HasColumnName("acc_id");
            this.Property(t => t.deviceType).HasColumnName("device_type");
            this.Property(t => t.manufacturer).HasColumnName("manufacturer");
            this.Property(t => t.model).HasColumnName("model");
            this.Property(t => t.os_version).HasColumnName("os_version");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.token).HasColumnName("token");
            this.Property(t => t.appId).HasColumnName("app_id");
            this.Property(t => t.appVersion).HasColumnName("app_version");

            this.HasKey(t => t.Id);
            // ToTable comes after the property and key calls, which is fine because EF applies
            // these settings together when the model is built.
            this.ToTable("Device");

        }
    }
}
