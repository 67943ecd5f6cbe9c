/*
 * Pairs two company ids, comId and comRefId, and CompanyRef loads the Company that comRefId points
 * to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SubscribeCompany
    {
        public SubscribeCompany()
        {
        }

        public Guid comId { get; set; }
        public virtual Company CompanyRef { get; set; }
        public Guid comRefId { get; set; }
    }
}
