/*
 * Holds one AppSecret row: a user key and secret tied to an app_id, a username and password, an
 * isCreate flag and timestamps; AppSecretConfig maps it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System;
using MideFen.DataAccess.Entity;

namespace MideFen.DataAccess.Entity
{
    public class AppSecret
    {
        public int ID { get; set; }
        public string user_key { get; set; }
        public string user_secret { get; set; }
        public string app_id { get; set; }
        public bool isCreate { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }

    }

}
