/*
 * Holds a case summary for a task: its accident type, several nullable yes/no document flags,
 * recovery amounts, free-text accident details and audit fields. Its only navigation is the
 * virtual AccidentType, tied to AccidentTypeId.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SummaryOfCase
    {
        public string TaskId { get; set; }
        public Nullable<int> AccidentTypeId { get; set; }
        /// <summary>
        /// These Nullable&lt;bool&gt; flags have three states, so readers must treat null
        /// separately from false.
        /// </summary>
        public Nullable<bool> CopyDialy { get; set; }
        public Nullable<bool> EvidenceParty { get; set; }
        public Nullable<bool> DocumentConfess { get; set; }
        public Nullable<bool> ContactCard { get; set; }
        public Nullable<double> RecoveryAmount { get; set; }
        public Nullable<double> ReceiveRecoveryAmount { get; set; }
        public string AccidentDetail { get; set; }
        public string AccidentResultDetail { get; set; }
        public Nullable<System.DateTime> CreateDate { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// RecieveEmail, OriginalDocument and IsScanDoc each have a matching date, and IsScanDoc
        /// also has a user field. The types do not force a flag and its date to be set together.
        /// </summary>
        public Nullable<bool> RecieveEmail { get; set; }
        public Nullable<bool> OriginalDocument { get; set; }
        public Nullable<bool> IsScanDoc { get; set; }
        public Nullable<System.DateTime> RecieveEmailDate { get; set; }
        public Nullable<System.DateTime> OriginalDocumentDate { get; set; }
        public Nullable<System.DateTime> IsScanDocDate { get; set; }
        public string IsScanDocUser { get; set; }

        public virtual AccidentType AccidentType { get; set; }
    }
}
