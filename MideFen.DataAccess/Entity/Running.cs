using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
	public class Running
	{
		// Running type of inspection task ids: like every task id it is built by type 7 from the
		// company code and task type.
		public const int TASK_INSPECTION = 7;

		public Running()
		{
		}

		/// <summary>
		/// The ID is assigned in code. An insert that leaves it unset sends 0, so a second such row
		/// collides on the key.
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int ID { get; set; }
		public int Running_type { get; set; }
		public string Running_format { get; set; }
		public int RunningNo { get; set; }
		public string Prefix { get; set; }
		public bool isYear { get; set; }
		public int LengthNumber { get; set; }
		public bool isActive { get; set; }
		public System.DateTime? createDate { get; set; }
		public System.DateTime? updateDate { get; set; }
		public string createBy { get; set; }
		public string updateBy { get; set; }
		public int? Year { get; set; }
	}
}
