/*
 * Describes a payment report row for a task: ids, an account Guid, distance, insurer and surveyor
 * prices, a creation date and several names. Its Entity Framework 6 configuration maps every
 * property to a column of the same name, uses stored procedures for writes and makes task_id the
 * key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
        public class InsPaymentReport
        {
            public string task_id { get; set; }
            public string ins_id { get; set; }
            /// <summary>
            /// acc_id is a non-nullable Guid, so a NULL in that column fails materialization, while
            /// the other value-type members are nullable and read NULL as null.
            /// </summary>
            public Guid acc_id { get; set; }
            public double? distance { get; set; }
            public double? insurer_price { get; set; }
            public double? surveyor_price { get; set; }
            public DateTime? create_date { get; set; }
            public string ins_name { get; set; }
            public string first_name { get; set; }
            public string last_name { get; set; }
            public string com_name { get; set; }
            public string surveyor { get; set; }
        }

        public class InsPaymentReportConfig : EntityTypeConfiguration<InsPaymentReport>
        {
            public InsPaymentReportConfig()
            {
                // Insert, update and delete for this type go through stored procedures; reads
                // still use normal queries.
                MapToStoredProcedures();

                // task_id is declared the primary key below, so each row in a result must carry a
                // distinct task_id: with tracking, EF returns the same instance for rows that
                // share a key, so two payments for one task would collapse into one object.
                Property(t => t.task_id).HasColumnName("task_id");
                Property(t => t.ins_id).HasColumnName("ins_id");
                Property(t => t.ins_name).HasColumnName("ins_name");
                Property(t => t.com_name).HasColumnName("com_name");
                Property(t => t.acc_id).HasColumnName("acc_id");
                Property(t => t.create_date).HasColumnName("create_date");
                Property(t => t.distance).HasColumnName("distance");
                Property(t => t.first_name).HasColumnName("first_name");
                Property(t => t.last_name).HasColumnName("last_name");
                Property(t => t.surveyor_price).HasColumnName("surveyor_price");
                Property(t => t.insurer_price).HasColumnName("insurer_price");
                Property(t => t.surveyor).HasColumnName("surveyor");

                // Primary Key
                this.HasKey(t =>  t.task_id);

            }
        }
}
