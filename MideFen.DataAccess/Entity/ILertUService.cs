/*
 * Describes one service entry tied to a user and an insurance company code, with English and Thai
 * service names. It maps the entry to the ILertUMapService table, whose name differs from the
 * class name.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class ILertUService
    {
        /// <summary>
        /// Becomes the primary key by EF's naming convention, since no HasKey call is made. The
        /// database assigns it through the Identity option below.
        /// </summary>
        public int ID { get; set; }

        public int ServiceID { get; set; }

        public string ServiceNameEN { get; set; }

        public string ServiceNameTH { get; set; }

        public string InsuranceCompanyCode { get; set; }

        /// <summary>
        /// This is a long, unlike the int ID and ServiceID, so the mapped column must hold 64-bit
        /// values.
        /// </summary>
        public long IlertuUserID { get; set; }

        public long IlertuServiceOfUserID { get; set; }
    }

    public class ILertUServiceConfig : EntityTypeConfiguration<ILertUService>
    {
        public ILertUServiceConfig()
            : base()
        {



            this.ToTable("ILertUMapService");

            this.Property(t => t.ID).HasColumnName("id")
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.ServiceID).HasColumnName("service_id");
            this.Property(t => t.ServiceNameEN).HasColumnName("service_name_en");
            this.Property(t => t.ServiceNameTH).HasColumnName("service_name_th");
            this.Property(t => t.InsuranceCompanyCode).HasColumnName("insurance_company_code");
            this.Property(t => t.IlertuUserID).HasColumnName("ilertu_user_id");
            this.Property(t => t.IlertuServiceOfUserID).HasColumnName("ilertu_service_of_user_id");

        }
    }
}
