/*
 * Holds the third-party link for one account: an accId shared with AccountProfile and an optional
 * budMemberId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace MideFen.DataAccess.Entity
{
    public class accThirdpaty
    {
        public Guid accId { get; set; }
        public int? budMemberId { get; set; }
     
    }
}
