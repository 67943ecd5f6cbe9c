/*
 * Holds pricing settings rows with a rate, a distance threshold, a bonus count and a bonus amount,
 * mapped to the PriceRateConfig table. The configuration class repeats Config in its name because
 * the entity's own name already ends in Config.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class PriceRateConfig
    {
        public int ConfigId { get; set; }
        public String ConfigName { get; set; }
        /// <summary>
        /// Nullable, so a row may lack a rate, and callers must handle null before doing
        /// arithmetic.
        /// </summary>
        public Double? PriceRate { get; set; }
        public int OverDistance { get; set; }
        public bool? isActive { get; set; }

        public int BonusCount { get; set; }
        /// <summary>
        /// An int here while PaymentHistory.BonusPrice is Double, so copying it across widens
        /// without a cast.
        /// </summary>
        public int BonusPrice { get; set; }
    }

    public class PriceRateConfigConfig : EntityTypeConfiguration<PriceRateConfig>
    {
        public PriceRateConfigConfig()
        {
            ToTable("PriceRateConfig");

            HasKey(t => t.ConfigId);

            Property(t => t.ConfigId)
                  .HasColumnName("config_id");
            Property(t => t.ConfigName)
                  .HasColumnName("config_name");

            Property(t => t.PriceRate)
                  .HasColumnName("price_rate");

            Property(t => t.OverDistance)
                  .HasColumnName("over_distance");
            Property(t => t.isActive)
                 .HasColumnName("isActive");

            Property(t => t.BonusCount)
                 .HasColumnName("bonus_count");

            Property(t => t.BonusPrice)
                  .HasColumnName("bonus_price");


        }
    }
}
