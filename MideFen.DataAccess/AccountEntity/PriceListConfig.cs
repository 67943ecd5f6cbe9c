/*
 * Maps PriceList to the PriceList table with a database-generated key. It ties each entry to a
 * required ServiceType by service_type_id.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.AccountEntity
{
    public class PriceListConfig : EntityTypeConfiguration<PriceList>
    {
        public PriceListConfig()
        {
            this.ToTable("PriceList");
            // The database generates the id, so new entries start at 0 and get their real id from
            // the save.
            this.Property(t => t.PriceListId).HasColumnName("Price_List_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.PriceListName).HasColumnName("Price_List_name");
            this.Property(t => t.PriceGroupId).HasColumnName("Price_Group_id");
            this.Property(t => t.PriceRate).HasColumnName("Price_rate");
            this.Property(t => t.ServiceTypeId).HasColumnName("service_type_id");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.HasKey(t => t.PriceListId);
            // Required link with no back-collection, and each entry's ServiceTypeId must match an
            // existing service type.
            this.HasRequired(t => t.ServiceType).WithMany().HasForeignKey(f => f.ServiceTypeId);
        }
    }
}
