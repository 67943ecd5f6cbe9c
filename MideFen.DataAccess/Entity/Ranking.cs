/*
 * Plain entity for a ranking row: a string key, a name, an active flag, a remark, creation audit
 * fields and an optional sort position, mapped to its table by RankingConfig.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
	public class Ranking
	{
		public Ranking()
		{
		}

		public string rankId { get; set; }
		public string rankName { get; set; }
		public bool isActive { get; set; }
		public string remark { get; set; }
		public System.DateTime? createDate { get; set; }
		public string createBy { get; set; }
		public Nullable<int> sort { get; set; }
	}
}
