/*
 * Maps SummaryOfCase to the SummaryOfCase table. TaskId is the key, so each task has at most one
 * summary row, and each summary must reference an AccidentType. The other mappings rename
 * properties to columns for copies, evidence and confession documents, recovery amounts, accident
 * details, email and original-document receipt with dates, and document-scan state.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SummaryOfCaseConfig : EntityTypeConfiguration<SummaryOfCase>
    {
        public SummaryOfCaseConfig()
        {
            //mapping table
            ToTable("SummaryOfCase");
            // TaskId is both the key and the task reference, so saving a second summary for the
            // same task conflicts with the first.
            Property(t => t.TaskId).HasColumnName("task_id");
            // AccidentTypeId backs the required AccidentType link, so it must hold the id of an
            // existing AccidentType row.
            Property(t => t.AccidentTypeId).HasColumnName("accident_type_id");
            Property(t => t.CopyDialy).HasColumnName("copy_dialy");
            Property(t => t.EvidenceParty).HasColumnName("evidence_party");
            Property(t => t.DocumentConfess).HasColumnName("document_confess");
            Property(t => t.ContactCard).HasColumnName("contact_card");
            Property(t => t.RecoveryAmount).HasColumnName("recovery_amount");
            Property(t => t.ReceiveRecoveryAmount).HasColumnName("receive_recovery_amount");
            Property(t => t.AccidentDetail).HasColumnName("accident_detail");
            Property(t => t.AccidentResultDetail).HasColumnName("accident_result_detail");
            Property(t => t.CreateDate).HasColumnName("create_date");
            Property(t => t.CreateBy).HasColumnName("create_by");
            Property(t => t.UpdateDate).HasColumnName("update_date");
            Property(t => t.UpdateBy).HasColumnName("update_by");
            Property(t => t.RecieveEmail).HasColumnName("recieve_email");
            Property(t => t.OriginalDocument).HasColumnName("original_document");
            Property(t => t.RecieveEmailDate).HasColumnName("recieve_email_date");
            Property(t => t.OriginalDocumentDate).HasColumnName("original_document_date");
            Property(t => t.IsScanDoc).HasColumnName("isScan_doc");
            Property(t => t.IsScanDocDate).HasColumnName("isScan_doc_date");
            Property(t => t.IsScanDocUser).HasColumnName("isScan_doc_user");
            //primary
            HasKey(t => t.TaskId);
            //foriegn
            HasRequired(t => t.AccidentType)
            .WithMany().HasForeignKey(f => f.AccidentTypeId);
        }
    }
}
