/*
 * Maps a record carrying claim, policy, survey, caller and driver details to tbtradvertise.
 * TRAdvertiseConfig links each property to its column, many of which use underscores or a
 * lower-case txt prefix, and defines a composite key of TRAdvertiseID and ClaimType, so one ID may
 * appear once per claim type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.MySqlEntity
{
    public class TRAdvertise
    {
        /// <summary>
        /// First part of the composite key; with a two-column key, Entity Framework does not make
        /// it an identity by convention, so the value must be supplied before insert.
        /// </summary>
        public int TRAdvertiseID { get; set; }
        public DateTime TRAdvertiseDate { get; set; }
        /// <summary>
        /// The time of day is held apart from TRAdvertiseDate in its own column, so callers combine
        /// the two to get a single moment.
        /// </summary>
        public TimeSpan TRAdvertiseTime { get; set; }
        public int ClaimType { get; set; }
        public string SurveyID { get; set; }
        public int InsurerID { get; set; }
        public string SurvJobNo { get; set; }
        public string RefClaimNo { get; set; }
        public string AccPolicyNo { get; set; }
        /// <summary>
        /// PolicyStart, PolicyEnd, TxtCallDate and the other DateTime fields are non-nullable, so a
        /// row with NULL in any of those columns cannot be loaded into this type.
        /// </summary>
        public DateTime PolicyStart { get; set; }
        public DateTime PolicyEnd { get; set; }
        public string AssuredName { get; set; }
        public string TxtCallPlace { get; set; }
        public string TxtCallCause { get; set; }
        public string TxtCallName { get; set; }
        public string PolicyType { get; set; }
        public int AdvertiseStatus { get; set; }
        public string CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public int TypeJob { get; set; }
        public string TxtDriName1 { get; set; }
        public string TxtDriTel1 { get; set; }
        public DateTime TxtCallDate { get; set; }
        public string PrbNumber { get; set; }
        
    }

    public class TRAdvertiseConfig : EntityTypeConfiguration<TRAdvertise>
    {
        public TRAdvertiseConfig()
        {
            // Table & Column Mappings
            this.ToTable("tbtradvertise");
            this.Property(t => t.TRAdvertiseID).HasColumnName("TRAdvertiseID");
            this.Property(t => t.TRAdvertiseDate).HasColumnName("TRAdvertiseDate");
            this.Property(t => t.TRAdvertiseTime).HasColumnName("TRAdvertiseTime");
            this.Property(t => t.ClaimType).HasColumnName("ClaimType");
            this.Property(t => t.SurveyID).HasColumnName("SurveyID");
            this.Property(t => t.InsurerID).HasColumnName("InsurerID");
            this.Property(t => t.SurvJobNo).HasColumnName("Surv_JobNo");
            this.Property(t => t.RefClaimNo).HasColumnName("Ref_Claim_No");
            this.Property(t => t.AccPolicyNo).HasColumnName("Acc_Policy_No");
            this.Property(t => t.PolicyStart).HasColumnName("Policy_Start");
            this.Property(t => t.PolicyEnd).HasColumnName("Policy_End");
            this.Property(t => t.AssuredName).HasColumnName("Assured_Name");
            this.Property(t => t.TxtCallPlace).HasColumnName("txtCall_Place");
            this.Property(t => t.TxtCallCause).HasColumnName("txtCall_Cause");
            this.Property(t => t.TxtCallName).HasColumnName("txtCall_Name");
            this.Property(t => t.PolicyType).HasColumnName("Policy_Type");
            // CreateDate maps to create_date while CreateBy keeps its own name, so naming is not
            // uniform within this table.
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("CreateBy");
            this.Property(t => t.AdvertiseStatus).HasColumnName("AdvertiseStatus");
            this.Property(t => t.TypeJob).HasColumnName("TypeJob");
            this.Property(t => t.TxtDriName1).HasColumnName("txtDriName1");
            this.Property(t => t.TxtDriTel1).HasColumnName("txtDriTel1");
            this.Property(t => t.TxtCallDate).HasColumnName("txtCall_Date");
            this.Property(t => t.PrbNumber).HasColumnName("Prb_Number");

            // Find on this set takes both values in this order: TRAdvertiseID first, then
            // ClaimType.
            this.HasKey(t => new { t.TRAdvertiseID, t.ClaimType });
        }
    } 
}
