/*
 * Request and result shapes for paged payment lists. A search class carries the page, the page
 * size and optional filters. A result class carries paging positions, the total record count and
 * one page of rows. PaymentSearch and PaymentResult work over Payment rows, and
 * PaymentHistorySearch and PaymentHistoryResult work over PaymentHistory rows. These classes hold
 * no logic, so paging arithmetic and filtering happen wherever they are filled.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;


namespace MideFen.Business
{
    public class PaymentLogicModel
    {
        public class PaymentResult
        {
            public int PreviousPage { get; set; }
            public int NextPage { get; set; }
            public int ThisPage { get; set; }
            public int PageSize { get; set; }
            public int TotalRecord { get; set; }
            public List<Payment> Payments { get; set; }
        }
        public class PaymentSearch
        {
            public int Page { get; set; }
            public int Size { get; set; }
            public string NameSearch { get; set; }
            public string DevId { get; set; }
            /// <summary>
            /// Start and end dates are kept as raw strings, so whatever reads them must parse them
            /// and deal with empty or badly formatted values.
            /// </summary>
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public string ComId { get; set; }
        }


        public class PaymentHistorySearch
        {
            public int Page { get; set; }
            public int Size { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            /// <summary>
            /// The account filter is a non-nullable Guid, so an unset value reaches readers as
            /// Guid.Empty rather than null.
            /// </summary>
            public Guid accId { get; set; }
            public string DepId { get; set; }
        }
        public class PaymentHistoryResult
        {
            public int PreviousPage { get; set; }
            public int NextPage { get; set; }
            public int ThisPage { get; set; }
            public int PageSize { get; set; }
            public int TotalRecord { get; set; }
            public List<PaymentHistory> Payments { get; set; }
        }
    }
}
