/*
 * Holds one API entry: an InsID, the API path and type, a description, an active flag and audit
 * fields; apiThirdpatyConfig maps it to APIThirdParty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace MideFen.DataAccess.Entity
{
    public class apiThirdpaty
    {
        public Int32 apiID { get; set; }
        public String InsID { get; set; }
        public String apiPath { get; set; }
        public String apiType { get; set; }
        public String description { get; set; }
        public Boolean isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public String createBy { get; set; }
        public String updateBy { get; set; }

    }
}
