/*
 * View models for account listing: two search models that differ only in their profile element
 * type (AccountProfile or eAccountProfile), a form model pairing a profile with a picture source
 * and a TrackingPoint, and AccountDataTables, a flat all-string row.
 */
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.AccountEntity;
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    public class AccountProfileSearchModel
    {
        /// <summary>
        /// isActive is a string filter, not a bool; the profile list isn't created here and stays
        /// null until assigned.
        /// </summary>
        public string isActive { get; set; }
        public string DeptId { get; set; }
        public Guid CompanyId { get; set; }

        public IList<AccountProfile> AccountProfiles { get; set; }
    }

    public class eAccountProfileSearchModel
    {
        public string isActive { get; set; }
        public string DeptId { get; set; }
        public Guid CompanyId { get; set; }

        public IList<eAccountProfile> AccountProfiles { get; set; }
    }

    public class AccountProfileFormModel
    {
        public AccountProfile AccountProfile { get; set; }
        public string PictureSrc { get; set; }
        public TrackingPoint TrackingPoint { get; set; }
    }

    /// <summary>
    /// Every column is a string, including ids and dates, so values must be turned into text before
    /// a row is filled.
    /// </summary>
    public class AccountDataTables
    {
        public string acc_id { get; set; }
        public string emp_code { get; set; }
        public string first_name { get; set; }
        public string tel { get; set; }
        public string deptName { get; set; }
        public string roleName { get; set; }
        public string isActive { get; set; }
        public string updateDate { get; set; }
        public string lastOnline { get; set; }
        public string dev_id { get; set; }
        public string com_id { get; set; }
    }
}
