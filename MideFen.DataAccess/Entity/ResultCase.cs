/*
 * Entity for a result case: a string key, a name, an active flag, a non-null integer sort order
 * and create/update audit fields, mapped by ResultCaseConfig.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
	public class ResultCase
	{
		public ResultCase()
		{
		}

		public string ResultCaseId { get; set; }
		public string ResultCaseName { get; set; }
		public bool isActive { get; set; }
		/// <summary>
		/// Sort is non-nullable, so a result case saved without a sort value stores 0.
		/// </summary>
		public int Sort { get; set; }
		public System.DateTime? createDate { get; set; }
		public System.DateTime? updateDate { get; set; }
		public string createBy { get; set; }
		public string updateBy { get; set; }
	}
}
