/*
 * Holds a company row keyed by a Guid. Its type is kept both as an integer foreign key and as a
 * navigation, beside two collections of subscription rows, an active flag and audit fields.
 */
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Entity
{
    public class Company
    {
        public Guid comId { get; set; }
        public string comName { get; set; }
        public string comTel { get; set; }
        public string com_code { get; set; }
        public bool isActive { get; set; }
        /// <summary>
        /// Must equal the key of the CompanyType that comType refers to; CompanyConfig ties the two
        /// together.
        /// </summary>
        public int companyTypeId { get; set; }

        public virtual CompanyType comType { get; set; }
        public virtual ICollection<SubscribeInsurer> subscribeInsurer { get; set; }
        public virtual ICollection<SubscribeCompany> subscribeCompany { get; set; }

        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
}
