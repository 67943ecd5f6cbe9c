/*
 * Maps PriceGroup to the PriceGroup table, keyed by the string priceGroupId. It collects price
 * lists through the Price_Group_id column.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class PriceGroupConfig : EntityTypeConfiguration<PriceGroup>
    {
        public PriceGroupConfig()
        {
            this.ToTable("PriceGroup");
            this.Property(t => t.priceGroupId).HasColumnName("Price_Group_id");
            this.Property(t => t.priceGroupName).HasColumnName("Price_Group_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.Property(t => t.updateDate).HasColumnName("update_date");

            // WithOptional allows price lists with no group; the key is PriceList.PriceGroupId,
            // which PriceListConfig maps to the same Price_Group_id column name used here.
            this.HasMany(t => t.priceList).WithOptional().HasForeignKey(f => f.PriceGroupId);
            this.HasKey(t => t.priceGroupId);
        }
    }


}
