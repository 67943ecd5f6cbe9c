/*
 * Four nested classes that only carry data and have no behaviour: income and bonus totals with a
 * job count, a paged search request for one account, per-payday totals, and a row and task pair.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Web;

namespace MideFen.Business
{
    public class PaymentHistoryLogicModel
    {
        public class CurrentIncomeModel
        {
            public double CurrentIncome { get; set; }
            public double CurrentBonus { get; set; }
            public int CurrentJob { get; set; }
        }
        public class PaymentHistorySearchModel
        {
            public Guid AccId { get; set; }
            public int Page { get; set; }
            public int Size { get; set; }
        }
        public class PaymentGroupModel
        {
            /// <summary>
            /// One instance holds a single Payday together with its transaction count and its base
            /// and bonus amounts.
            /// </summary>
            public DateTime Payday { get; set; }
            public int TotalTransaction { get; set; }
            public double BasePrice { get; set; }
            public double BonusPrice { get; set; }
        }
        public class PaymentRowNo
        {
            /// <summary>
            /// Both members are strings, so any row number arrives as text and is not parsed here.
            /// </summary>
            public string row { get; set; }
            public string TaskId { get; set; }
        }
    }
}
