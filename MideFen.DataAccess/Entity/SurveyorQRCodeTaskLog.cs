/*
 * Holds one row of the SurveyorQRCodeTaskLog table, which SurveyorQRCodeTaskLogConfig maps: a code
 * string tied to a task id, optional customer and surveyor account ids, and coordinates kept as
 * text. It has no navigation properties, so EF checks no relationship for these ids.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SurveyorQRCodeTaskLog
    {
        public Guid Id { get; set; }
        public String TaskGenerateCode { get; set; }
        public Guid? CustomerAccId { get; set; }
        public Guid? SurveyorAccId { get; set; }
        public String TaskId { get; set; }
        public String Latitude { get; set; }
        public String Longitude { get; set; }
        public DateTime CreateDate { get; set; }
        public String CreateBy { get; set; }
    }
}
