/*
 * Maps task assignment records and their per-account detail rows with Entity Framework. An
 * AssignToken row holds a TaskID, an acceptance flag with the accepting account and date, an
 * active flag, an expiry date and an optional CommentID. AssignTokenDetail rows hold one AccID
 * each, with its own acceptance and active flags, a distance and coordinates. AssignTokenConfig
 * ties the token to its table and links the accepting account through AcceptBy. It also makes
 * every detail belong to exactly one token through the detail's AssignTokenID.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class AssignToken
    {
        public Guid AssignTokenID { get; set; }
        public string TaskID { get; set; }
        public Nullable<bool> IsAccept { get; set; }
        public Nullable<Guid> AcceptBy { get; set; }
        /// <summary>
        /// This is the navigation for AcceptBy and is null when AcceptBy is null. It is virtual, so
        /// EF can load it lazily when proxies are enabled.
        /// </summary>
        public virtual AccountProfile AcceptByInfo { get; set; }
        public Nullable<DateTime> AcceptDate { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<DateTime> ExpireDate { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }

        /// <summary>
        /// Holds the AssignTokenDetail rows whose AssignTokenID equals this token's key, as set by
        /// the HasMany mapping in AssignTokenConfig.
        /// </summary>
        public virtual List<AssignTokenDetail> AssignTokenDetails { get; set; }
        public int? CommentID { get; set; }
    }
    public class AssignTokenConfig : EntityTypeConfiguration<AssignToken>
    {
        public AssignTokenConfig()
        {
            ToTable("AssignToken");
            // With the Identity option, the database supplies the Guid on insert, so callers need
            // not set AssignTokenID before adding a token.
            Property(t => t.AssignTokenID).HasColumnName("assign_token_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.TaskID).HasColumnName("task_id");
            Property(t => t.IsAccept).HasColumnName("is_accept");
            Property(t => t.AcceptBy).HasColumnName("accept_by");
            Property(t => t.AcceptDate).HasColumnName("accept_date");
            Property(t => t.IsActive).HasColumnName("is_active");
            Property(t => t.ExpireDate).HasColumnName("expire_date");
            Property(t => t.CreateDate).HasColumnName("create_date");
            Property(t => t.CreateBy).HasColumnName("create_by");
            Property(t => t.UpdateDate).HasColumnName("update_date");
            Property(t => t.UpdateBy).HasColumnName("update_by");
            Property(t => t.CommentID).HasColumnName("comment_id");
            // The relation is optional, so AcceptBy may be null. WithMany has no navigation
            // argument, so AccountProfile keeps no list of tokens it accepted.
            HasOptional(t => t.AcceptByInfo).WithMany().HasForeignKey(f => f.AcceptBy);
            // WithRequired makes AssignTokenID on each detail a non-null foreign key, so a detail
            // cannot be saved without its token.
            HasMany(t => t.AssignTokenDetails).WithRequired().HasForeignKey(m=>m.AssignTokenID);
            HasKey(t => t.AssignTokenID);
        }

    }

    public class AssignTokenDetail
    {
        public Guid AssignTokenDetailID { get; set; }
        /// <summary>
        /// This is the foreign key used by the HasMany mapping. It is a non-nullable Guid, which
        /// matches the required side of that relation.
        /// </summary>
        public Guid AssignTokenID { get; set; }
        public Nullable<Guid> AccID { get; set; }
        public virtual AccountProfile AccountProfile { get; set; }
        public Nullable<bool> IsAccept { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// Distance is a nullable double, while Latitude and Longitude stay strings, the same way
        /// AccidentPlace stores its coordinates.
        /// </summary>
        public Nullable<Double> Distance { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
}
