/*
 * Reads and writes a payment ledger of PaymentHistory rows, each summarizing one payout to one
 * account, and the BikeTransaction rows those payouts settle. The paged read methods share the
 * same defaults (page 1, size 20) and fill ThisPage, PreviousPage and NextPage from a record
 * count. GetIncome and GetPaymentDetail also turn transactions into display strings or per-job
 * detail lines. The Insert methods run inside one database transaction on the shared context: each
 * saves a PaymentHistory per account, then marks that account's transactions paid and points them
 * at it. CancelPayment instead sets unpaid transactions to billing status 2, which
 * GetCurrentIncome then leaves out.
 */
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SqlClient;

namespace MideFen.Business
{
    public class PaymentHistoryLogic
    {
        /// <summary>
        /// The context that the queries and saves here go through; the Insert and Cancel methods
        /// also hand it to BikeTransactionLogic, so those loads and saves happen on the same
        /// context as the DbContextTransaction they open.
        /// </summary>
        private MyContext _context = null;

        /// <summary>
        /// Creates a context of its own, so work done here does not share a context with any
        /// caller.
        /// </summary>
        public PaymentHistoryLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Uses the caller's context, so this class's queries and transactions run on the same
        /// context as the caller's.
        /// </summary>
        public PaymentHistoryLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds one page of an account's payment history, newest Payday first, plus the account's
        /// open totals from GetCurrentIncome. A Page or Size of 0 is replaced by 1 or 20 on the
        /// passed model itself, so the caller sees the defaults afterwards.
        /// </summary>
        public APIIncomeResponse GetIncome(PaymentHistoryLogicModel.PaymentHistorySearchModel SearchModel)
        {
            SortingCriteria Sorting = new SortingCriteria();

            Sorting.Add(new SortBy
            {
                Name = "Payday",
                Direction = SortDirection.Descending
            });
            //default paging
            if (SearchModel.Page == 0)
            {
                SearchModel.Page = 1;
            }
            if (SearchModel.Size == 0)
            {
                SearchModel.Size = 20;
            }

            APIIncomeResponse Result = new APIIncomeResponse();

            //set paging
            Result.ThisPage = SearchModel.Page;
            Result.PageSize = SearchModel.Size;

            // PreviousPage never drops below 1: page 1 reports 1, page 3 reports 2.
            if (SearchModel.Page > 1)
            {
                Result.PreviousPage = SearchModel.Page - 1;
            }
            else
            {
                Result.PreviousPage = 1;
            }

            //set criteria
            PagingCriteria paging = new PagingCriteria
            {
                PageIndex = SearchModel.Page - 1,
                PageSize = SearchModel.Size
            };

            //Get Db
            Repository<PaymentHistory> repo = new Repository<PaymentHistory>(_context);

            List<PaymentHistory> list = new List<PaymentHistory>();

            //set data
            CultureInfo cultureinfo = new CultureInfo("th-TH");

            // These figures come from a separate SQL aggregate over unpaid, non-cancelled surveyor
            // transactions, not from the paged list below.
            PaymentHistoryLogicModel.CurrentIncomeModel CurrentIncome = GetCurrentIncome(SearchModel.AccId);
            // "#,##0.##" adds group separators and keeps at most two decimals, dropping trailing
            // zeros: 1234.5 becomes "1,234.5" and 1200 becomes "1,200".
            Result.CurrentBonus = CurrentIncome.CurrentBonus.ToString("#,##0.##");
            Result.CurrentIncome = CurrentIncome.CurrentIncome.ToString("#,##0.##");
            Result.CurrentJob = CurrentIncome.CurrentJob;
            // Month abbreviation of today in the th-TH culture, whose default calendar is the Thai
            // Buddhist one; the same culture formats every date below.
            Result.CurrentMonth = DateTime.Now.ToString("MMM", cultureinfo);
            //รายการชำระเงิน
            var historyQuery = repo.GetQuery();
            historyQuery = historyQuery.Where(t => t.AccId == SearchModel.AccId);
            // Counted before sorting and paging, over all of the account's rows.
            Result.TotalRecord = historyQuery.Count();
            
            //set paging
            if (SearchModel.Size * SearchModel.Page >= Result.TotalRecord)
            {
                // With >=, a page that reaches the total exactly keeps NextPage on itself: size
                // 20, page 2 and 40 records gives 40 >= 40, so NextPage is 2; with 41 records it
                // becomes 3.
                Result.NextPage = SearchModel.Page;
            }
            else
            {
                Result.NextPage = SearchModel.Page + 1;
            }

            //find
            historyQuery = historyQuery.OrderBy(Sorting).Page(paging);

            // ToList runs the sorted, paged query; PageIndex was set to Page - 1, so page 1 maps
            // to index 0.
            list = historyQuery.ToList();

            // History is always a list, empty when the account has no rows.
            Result.History = new List<APIIncomeHistory>();

            if (list.Count() > 0)
            {
                foreach(PaymentHistory history in list)
                {
                    APIIncomeHistory allHistory = new APIIncomeHistory();

                    allHistory.BasePrice = history.BasePrice.ToString("#,##0.##");
                    // A zero bonus is shown as "-", while base and total prices still show "0".
                    allHistory.BonusPrice = history.BonusPrice == 0 ? "-" : history.BonusPrice.ToString("#,##0.##");
                    allHistory.TotalPrice = history.TotalPrice.ToString("#,##0.##");
                    allHistory.PayType = history.PayType;
                    allHistory.Description = history.Description;

                    // "dd MMM yy" in the Thai culture gives the day, the Thai month abbreviation
                    // and a two-digit year of the Buddhist calendar.
                    allHistory.Payday = history.Payday.ToString("dd MMM yy", cultureinfo);

                    allHistory.Transactions = new List<APIIncomeDetail>();

                    List<BikeTransaction> tranDetail = new List<BikeTransaction>();

                    // When Payments is null, the entry keeps an empty Transactions list.
                    if (history.Payments != null)
                    {
                        tranDetail = history.Payments.OrderByDescending(o => o.CreateDate).ToList();

                        foreach (BikeTransaction bikeTransaction in tranDetail)
                        {
                            //normal tran
                            if (bikeTransaction.TransactionType == BikeTransactionLogic.TransactionTypeNormal)
                            {
                                // Only normal transactions become detail lines; a bonus
                                // transaction gets no line of its own and is shown on the normal
                                // line with the same TaskID.
                                APIIncomeDetail transTemp = new APIIncomeDetail();

                                transTemp.CreateDate = bikeTransaction.CreateDate.ToString("dd MMM yy", cultureinfo);

                                transTemp.Price = bikeTransaction.Price.Value.ToString("#,##0.##");

                                transTemp.TaskId = bikeTransaction.TaskID;

                                // The bonus is searched in the whole Payments collection. If a
                                // task has several bonus transactions, only the first found is
                                // shown; a task with no bonus leaves Bonus as created.
                                BikeTransaction transBonus = history.Payments.Where(t => t.TaskID == bikeTransaction.TaskID && t.TransactionType == BikeTransactionLogic.TransactionTypeBonus).FirstOrDefault();
                                if (transBonus != null)
                                {
                                    transTemp.Bonus = transBonus.Price.Value.ToString("#,##0.##");
                                }

                                allHistory.Transactions.Add(transTemp);
                            }  
                        }
                    }

                    Result.History.Add(allHistory);
                }
            }

            return Result;
        }

        /// <summary>
        /// Sums an account's open surveyor earnings into one row: normal prices as CurrentIncome,
        /// bonus prices as CurrentBonus, and the count of normal transactions as CurrentJob. IsNull
        /// turns the sums into 0 when nothing matches. An aggregate without GROUP BY always yields
        /// exactly one row, which Single relies on.
        /// </summary>
        public PaymentHistoryLogicModel.CurrentIncomeModel GetCurrentIncome(Guid AccId)
        {
            // The same value CancelPayment writes into billing_status, so cancelled transactions
            // stop counting here.
            const int BillingStatusCancelled = 2;

            // Keeps rows with status '200', payment_status 0 and the surveyor owner; the account
            // is bound to parameter @p0 from AccId.
            string query = @"select   IsNull(sum(case b.transaction_type when 'normal' then b.price else 0 end),0) CurrentIncome,
		 IsNull(sum(case b.transaction_type when 'bonus' then b.price else 0 end),0) CurrentBonus,
		 IsNull(sum(case b.transaction_type when 'normal' then 1 else 0 end),0) CurrentJob
                                             from BikeTransaction b
                                            where b.acc_id = @p0 and status = '200' and payment_status = 0
                                            and b.transaction_owner = '" + BikeTransactionLogic.TransactionOwnerSurveyor + @"'";
            // A NULL billing_status fails a != test on its own, so it is allowed explicitly; any
            // status other than 2 also counts.
            query += " and (b.billing_status != " + BillingStatusCancelled + " or b.billing_status is null)";

            return _context.Database.SqlQuery<PaymentHistoryLogicModel.CurrentIncomeModel>(query, AccId).Single();
        }

        /// <summary>
        /// Returns per-day counts and sums of PaymentHistory rows for accounts in the company's
        /// non-outsource departments (isOutsource = 0). The SQL returns every day's group for the
        /// company; the date range is applied afterwards in memory, because AsQueryable wraps the
        /// already-run raw query.
        /// </summary>
        public List<PaymentHistoryLogicModel.PaymentGroupModel> GetPaymentGroup(DateTime StartDate, DateTime EndDate, Guid comId)
        {
            string query = @"select cast(payday as date) Payday,count(payday) TotalTransaction,sum(base_price) BasePrice,sum(bonus_price) BonusPrice from paymentHistory
 where acc_id in (select acc_id from accountprofile where dev_id in (select dep_id from Department
 where com_id = @com_id and isOutsource = 0))
                                                        group by cast(payday as date)";

            IQueryable<PaymentHistoryLogicModel.PaymentGroupModel> paymentGroups
                = _context.Database.SqlQuery<PaymentHistoryLogicModel.PaymentGroupModel>(query, new SqlParameter("com_id", comId)).AsQueryable();

            // Payday is cast to a date, so each group sits at midnight; an EndDate at midnight
            // still includes that day.
            paymentGroups = paymentGroups.Where(t => t.Payday >= StartDate && t.Payday <= EndDate);

            return paymentGroups.ToList();
        }

        /// <summary>
        /// Same as GetPaymentGroup, but for outsource departments (isOutsource = 1).
        /// </summary>
        public List<PaymentHistoryLogicModel.PaymentGroupModel> GetPaymentOutsourcGroup(DateTime StartDate, DateTime EndDate, Guid comId)
        {
            string query = @"select cast(payday as date) Payday,count(payday) TotalTransaction,sum(base_price) BasePrice,sum(bonus_price) BonusPrice from paymentHistory
 where acc_id in (select acc_id from accountprofile where dev_id in (select dep_id from Department
 where com_id = @com_id and isOutsource = 1))
 group by cast(payday as date)";

            IQueryable<PaymentHistoryLogicModel.PaymentGroupModel> paymentGroups = 
                _context.Database.SqlQuery<PaymentHistoryLogicModel.PaymentGroupModel>(query, new SqlParameter("com_id", comId)).AsQueryable();

            paymentGroups = paymentGroups.Where(t => t.Payday >= StartDate && t.Payday <= EndDate);

            return paymentGroups.ToList();
        }
        /// <summary>
        /// Use for proc
        /// </summary>
        /// <param name="Search"></param>
        /// <returns></returns>
        public PaymentLogicModel.PaymentResult GetPayment(PaymentLogicModel.PaymentSearch Search)
        {
            // Pages the rows of Proc_GetPayment, which receives the name, DevId, date range and
            // company filters, ordered by Firstname then Lastname. A Page or Size of 0 becomes 1
            // or 20 on the Search object.
            PaymentLogicModel.PaymentResult Result = new PaymentLogicModel.PaymentResult();

            //default paging
            if (Search.Page == 0)
            {
                Search.Page = 1;
            }
            if (Search.Size == 0)
            {
                Search.Size = 20;
            }

            //set paging
            Result.ThisPage = Search.Page;
            Result.PageSize = Search.Size;

            if (Search.Page > 1)
            {
                Result.PreviousPage = Search.Page - 1;
            }
            else
            {
                Result.PreviousPage = 1;
            }

            //set criteria
            SortingCriteria sorting = new SortingCriteria();
            sorting.Add(new SortBy { Name = "Firstname", Direction = SortDirection.Ascending });
            sorting.Add(new SortBy { Name = "Lastname", Direction = SortDirection.Ascending });

            PagingCriteria paging = new PagingCriteria
            {
                PageIndex = Search.Page - 1,
                PageSize = Search.Size
            };

            // Sorting and paging run in memory over the procedure's full result, and TotalRecord
            // counts that whole result.
            IQueryable<Payment> paymentQuery = _context.Proc_GetPayment(Search.NameSearch, Search.DevId, Search.StartDate, Search.EndDate, Search.ComId).ToList().AsQueryable();
            Result.TotalRecord = paymentQuery.Count();

            //set paging
            if (Search.Size * Search.Page > Result.TotalRecord)
            {
                // Here NextPage stays only when Size*Page exceeds the total: 20 records, size 20,
                // page 1 gives 20 > 20 false, so NextPage is 2; with 19 records it stays 1.
                Result.NextPage = Search.Page;
            }
            else
            {
                Result.NextPage = Search.Page + 1;
            }

            //find
            paymentQuery = paymentQuery.OrderBy(sorting).Page(paging);

            // Holds only this page's rows, while TotalRecord counts them all.
            Result.Payments = paymentQuery.ToList();
            return Result;
        }

        /// <summary>
        /// Returns null when no row has this id; SingleOrDefault throws if more than one does.
        /// </summary>
        public PaymentHistory GetPaymentHistoryById(Guid PaymentHistoryId)
        {
            Repository<PaymentHistory> repo = new Repository<PaymentHistory>(_context);

            var result = repo.GetQuery().Where(t => t.PaymentHistoryId == PaymentHistoryId);

            return result.SingleOrDefault();
        }

        /// <summary>
        /// Builds one account's payment summary with a detail line per normal transaction. The
        /// transactions are either the unpaid ones of AccId in the date range, or those already
        /// settled under PaymentHistoryId. Ids arrive as strings, so a non-empty value that is not
        /// a Guid makes Guid.Parse throw.
        /// </summary>
        public Payment GetPaymentDetail(string AccId = "", string PaymentHistoryId = "", string StartDate = "", string EndDate = "")
        {
            Payment Result = new Payment();

            //Get data
            BikeTransactionLogic bLogic = new BikeTransactionLogic();
            List<BikeTransaction> bikeTrans = new List<BikeTransaction>();

            if (!string.IsNullOrEmpty(AccId))
            {
                //ใน cleaning สำหรับคำนวนค่าใช้จ่ายค้างจ่าย
                bikeTrans = bLogic.GetBikeTransactionsForPayment(Guid.Parse(AccId), StartDate, EndDate, BikeTransactionLogic.PAYMENT_STATUS_NOTPAY);
            }

            PaymentHistory paymentHistory = new PaymentHistory();

            // If both ids are given, the settled transactions replace the unpaid ones loaded
            // above.
            if (!string.IsNullOrEmpty(PaymentHistoryId))
            {
                //ใน cleaning สำหรับคำนวนค่าใช้จ่ายจ่ายไปแล้ว
                bikeTrans = bLogic.GetBikeTransactionsById(Guid.Parse(PaymentHistoryId));
                paymentHistory = GetPaymentHistoryById(Guid.Parse(PaymentHistoryId));
                // Payday stays at its default when the history row is not found, while its
                // transactions may still fill the rest.
                if (paymentHistory != null)
                {
                    Result.Payday = paymentHistory.Payday;
                }
            }

            // With no transactions, the result carries no account data and PaymentDetails stays
            // unset.
            if (bikeTrans.Count > 0)
            {
                AccountProfileLogic aLogic = new AccountProfileLogic();
                // The profile is looked up from the first transaction's AccID only.
                AccountProfile accProfile = aLogic.getAccountProfileById(bikeTrans[0].AccID.ToString());

                Result.AccId = Guid.Parse(bikeTrans[0].AccID.ToString());
                if (accProfile != null)
                {
                    Result.Firstname = accProfile.first_name;
                    Result.Lastname = accProfile.last_name;
                    Result.Address = accProfile.address;
                    Result.Tel = accProfile.tel;
                    Result.Email = accProfile.email;
                    Result.RoleName = accProfile.Role.roleName;
                    Result.DepartmentName = accProfile.Dept.deptName;
                }

                //summord payment bonus
                IEnumerable<BikeTransaction> bonus = bikeTrans.Where(t => t.TransactionType == BikeTransactionLogic.TransactionTypeBonus);
                IEnumerable<BikeTransaction> normal = bikeTrans.Where(t => t.TransactionType == BikeTransactionLogic.TransactionTypeNormal);
                // Sum over nullable prices skips nulls and gives 0 for an empty set, so Bonus is 0
                // when there are no bonus transactions; normal prices of 100 and 150 give Price
                // 250.
                Result.Bonus = Convert.ToDouble(bonus.Sum(t => t.Price));
                Result.Price = Convert.ToDouble(normal.Sum(t => t.Price));
                // The outsource total also covers only normal transactions.
                Result.PriceOutsource = Convert.ToDouble(normal.Sum(t => t.PriceOutsource));

                Result.PaymentDetails = new List<PaymentDetail>();

                ServiceRateLogic serLogic = new ServiceRateLogic();

                // Details run oldest first, the reverse of GetIncome's transaction order.
                foreach (BikeTransaction bikeTransaction in normal.OrderBy(t => t.CreateDate))
                {
                    // Each detail repeats the summary's total Bonus and the account's name and
                    // role. The service rate falls back to the rate with id SURVICE_RATE_DEFAULT
                    // when the transaction's own rate is not found, and the lookup can run twice
                    // per line.
                    Result.PaymentDetails.Add(new PaymentDetail
                    {
                        CarRegis = bikeTransaction.Task != null ? bikeTransaction.Task.CarInfo.carRegis : "",
                        Distance = bikeTransaction.Distance.Value,
                        Price = bikeTransaction.Price != null ? bikeTransaction.Price.Value : 0,
                        PriceOutsource = bikeTransaction.PriceOutsource != null ? bikeTransaction.PriceOutsource.Value : 0,
                        ScheduleDate = bikeTransaction.Task != null ? bikeTransaction.Task.TaskProcessLogs.Where(t => t.taskProcessId == TaskLogic.StatusApproveImage).FirstOrDefault().createDate : null,
                        SchedulePlace = bikeTransaction.Task != null ? bikeTransaction.Task.schedulePlance : "",
                        TaskId = bikeTransaction.TaskID,
                        TransactionType = bikeTransaction.TransactionType,
                        InsurerName = bikeTransaction.Task == null || bikeTransaction.Task.Insurers == null ? "" : bikeTransaction.Task.Insurers.InsName,
                        accName = Result.Firstname + " " + Result.Lastname,
                        ServiceRatePrice = serLogic.GetServiceRateByServiceRateId(bikeTransaction.ServiceRateID) == null
                                ? serLogic.GetServiceRateByServiceRateId(BikeTransactionLogic.SURVICE_RATE_DEFAULT).SurveyorRate.Value
                                : serLogic.GetServiceRateByServiceRateId(bikeTransaction.ServiceRateID).SurveyorRate.Value,
                        Bonus = Result.Bonus,
                        RoleName = Result.RoleName,
                        UpdateBy = bikeTransaction.UpdateBy,
                        Token = bikeTransaction.Token.ToString(),
                        ServiceRateID = bikeTransaction.ServiceRateID

                    });
                }
            }
            return Result;
        }

        /// <summary>
        /// Pages the PaymentHistory rows of the caller's company, limited to outsource or in-house
        /// departments by isOutSource, newest Payday first. Filters for dates, account and
        /// department are added only when given, and TotalRecord counts after all of them.
        /// </summary>
        public PaymentLogicModel.PaymentHistoryResult GetPaymentHistory(PaymentLogicModel.PaymentHistorySearch Search, Authentication auth, bool isOutSource = false)
        {
            PaymentLogicModel.PaymentHistoryResult Result = new PaymentLogicModel.PaymentHistoryResult();

            //default paging
            if (Search.Page == 0)
            {
                Search.Page = 1;
            }
            if (Search.Size == 0)
            {
                Search.Size = 20;
            }

            //set paging
            Result.ThisPage = Search.Page;
            Result.PageSize = Search.Size;

            if (Search.Page > 1)
            {
                Result.PreviousPage = Search.Page - 1;
            }
            else
            {
                Result.PreviousPage = 1;
            }

            //set criteria
            SortingCriteria sorting = new SortingCriteria();
            sorting.Add(new SortBy { Name = "Payday", Direction = SortDirection.Descending });

            PagingCriteria paging = new PagingCriteria
            {
                PageIndex = Search.Page - 1,
                PageSize = Search.Size
            };

            //Get Db
            Repository<PaymentHistory> repo = new Repository<PaymentHistory>(_context);

            // Navigates AccountProfile and its Dept inside the query, so a history counts only if
            // its account is in auth's company and its department has the given flag.
            var historyQuery = repo.GetQuery().Where(t => t.AccountProfile.com_id == auth.com_id && t.AccountProfile.Dept.isOutSource == isOutSource);

            if (!string.IsNullOrEmpty(Search.StartDate) && !string.IsNullOrEmpty(Search.EndDate))
            {
                // Dates must be "dd/MM/yyyy", or ParseExact throws FormatException; the date
                // filter applies only when both dates are present.
                DateTime sDate = DateTime.ParseExact(Search.StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                // Appending 23:59 extends the end date to the last minute of its day.
                DateTime eDate = DateTime.ParseExact(Search.EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                historyQuery = historyQuery.Where(t => t.Payday >= sDate && t.Payday <= eDate);
            }

            // An empty Guid means no account filter.
            if (Search.accId != default(Guid))
            {
                historyQuery = historyQuery.Where(t => t.AccId == Search.accId);
            }

            if (!string.IsNullOrEmpty(Search.DepId))
            {
                historyQuery = historyQuery.Where(t => t.AccountProfile.dev_id == Search.DepId);
            }
            Result.TotalRecord = historyQuery.Count();

            //set paging
            if (Search.Size * Search.Page > Result.TotalRecord)
            {
                // Same rule as GetPayment: NextPage stays only when Size*Page exceeds the total.
                Result.NextPage = Search.Page;
            }
            else
            {
                Result.NextPage = Search.Page + 1;
            }

            //find
            historyQuery = historyQuery.OrderBy(sorting).Page(paging);

            Result.Payments = historyQuery.ToList();
            return Result;
        }

        /// <summary>
        /// Returns every history row of the account, newest first, without paging; acc_id must
        /// parse as a Guid.
        /// </summary>
        public List<PaymentHistory> GetPaymentHistoryByAccId(string acc_id)
        {
            Repository<PaymentHistory> repo = new Repository<PaymentHistory>(_context);

            SortingCriteria Sorting = new SortingCriteria();

            Sorting.Add(new SortBy
            {
                Name = "Payday",
                Direction = SortDirection.Descending
            });

            //Filter
            IQueryable<PaymentHistory> result = repo.GetQuery().Where(t => t.AccId == new Guid(acc_id));

            //find
            result = result.OrderBy(Sorting);

            return result.ToList();
        }

        /// <summary>
        /// Settles outsource pay for the given transactions. Each one is reloaded by Token and
        /// given the PriceOutsource from the input; they are then grouped by account, so each
        /// account gets one PaymentHistory and its transactions are marked paid and linked to it.
        /// On any exception, every account is rolled back and the message is returned with Result
        /// false, not rethrown.
        /// </summary>
        public BaseResult<bool> InsertPaymentOutsourceHistory(List<BikeTransaction> bikeTrans, string payType)
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            int payment_status = 1;

            using (System.Data.Entity.DbContextTransaction dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<PaymentHistory> repo = new Repository<PaymentHistory>(_context);
                    BikeTransactionLogic bLogic = new BikeTransactionLogic(_context);

                    for (int i = 0; i < bikeTrans.Count; i++)
                    {
                        BikeTransaction bikeTran = bLogic.GetBikeTransactionByTokenId(bikeTrans[i].Token);
                        // Only PriceOutsource is taken from the caller's object; every other field
                        // comes from the stored row, and the list entry is swapped for the loaded
                        // one so the sums below use it.
                        bikeTran.PriceOutsource = bikeTrans[i].PriceOutsource;
                        bikeTrans[i] = bikeTran;
                    }

                    // One entry per AccID, in first-seen order; only its AccID is used.
                    var firstTransactionPerAccount = bikeTrans.GroupBy(t => t.AccID).Select(s => s.First()).ToList();

                    foreach (var item in firstTransactionPerAccount)
                    {
                        var accountTransactions = bikeTrans.Where(t => t.AccID == item.AccID).ToList();

                        double BasePrice = 0;
                        double BonusPrice = 0;

                        // Outsource prices, not Price, make up this payment. An account with
                        // normal items at 300 and 200 and no bonus gets BasePrice 500, BonusPrice
                        // 0 and TotalPrice 500, since Sum returns 0 when nothing matches.
                        BasePrice = accountTransactions.Where(t => t.TransactionType.Equals(BikeTransactionLogic.TransactionTypeNormal)).Sum(s => s.PriceOutsource).Value;
                        BonusPrice = accountTransactions.Where(t => t.TransactionType.Equals(BikeTransactionLogic.TransactionTypeBonus)).Sum(s => s.PriceOutsource).Value;

                        PaymentHistory paymentHistory = new PaymentHistory
                        {
                            AccId = item.AccID,
                            BasePrice = BasePrice,
                            BonusPrice = BonusPrice,
                            CreateDate = DateTime.Now,
                            Description = "",
                            Payday = DateTime.Now,
                            PayType = payType,
                            TotalPrice = BasePrice + BonusPrice
                        };

                        // Two saves per account, the first for the history and the second for the
                        // transactions' status and link; none of them persist until Commit after
                        // the last account.
                        repo.Add(paymentHistory);
                        repo.SaveChanges();

                        //payment_status = 1: Charge Financier, payment_status = 0: Not Charge Financier
                        foreach (var transaction in accountTransactions)
                        {
                            transaction.PaymentStatus = payment_status;
                            transaction.PaymentHistoryId = paymentHistory.PaymentHistoryId;
                        }

                        repo.SaveChanges();
                    }

                    // Commits only after every account is settled, so either all histories and
                    // transaction updates persist or none do.
                    dbContextTransaction.Commit();
                    Result.Result = true;
                }
                catch (Exception ex)
                {
                    dbContextTransaction.Rollback();

                    Result.Result = false;
                    Result.SystemErrorMessage = ex.Message;
                }
            }

            return Result;
        }

        /// <summary>
        /// Pays each listed account for its unpaid transactions between StartDate and EndDate,
        /// saving one PaymentHistory per account and returning their ids in input order. An account
        /// with no unpaid transactions still gets a history with all prices 0. Any failure, such as
        /// an id that is not a Guid, rolls back every account and sets Result to null.
        /// </summary>
        public BaseResult<List<Guid>> InsertPaymentHistory(string[] AccIds, string Description, string PayType, string StartDate, string EndDate)
        {
            BaseResult<List<Guid>> Result = new BaseResult<List<Guid>>();
            int payment_status = 1;

            using (System.Data.Entity.DbContextTransaction dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<PaymentHistory> repo = new Repository<PaymentHistory>(_context);
                    BikeTransactionLogic bLogic = new BikeTransactionLogic(_context);
                    List<BikeTransaction> bikeTrans = new List<BikeTransaction>();

                    double BasePrice = 0;
                    double BonusPrice = 0;

                    Result.Result = new List<Guid>();

                    for (int i = 0; i < AccIds.Length; i++)
                    {
                        Guid accId = Guid.Parse(AccIds[i]);

                        bikeTrans = bLogic.GetBikeTransactionsForPayment(accId, StartDate, EndDate, BikeTransactionLogic.PAYMENT_STATUS_NOTPAY);

                        // Normal prices form BasePrice and bonus prices form BonusPrice: normal
                        // 120 and 80 plus a bonus of 50 give 200, 50 and TotalPrice 250.
                        BasePrice = bikeTrans.Where(t => t.TransactionType.Equals(BikeTransactionLogic.TransactionTypeNormal)).Sum(s => s.Price).Value;
                        BonusPrice = bikeTrans.Where(t => t.TransactionType.Equals(BikeTransactionLogic.TransactionTypeBonus)).Sum(s => s.Price).Value;

                        PaymentHistory paymentHistory = new PaymentHistory
                        {
                            AccId = accId,
                            BasePrice = BasePrice,
                            BonusPrice = BonusPrice,
                            CreateDate = DateTime.Now,
                            Description = Description,
                            Payday = DateTime.Now,
                            PayType = PayType,
                            TotalPrice = BasePrice + BonusPrice
                        };

                        repo.Add(paymentHistory);
                        repo.SaveChanges();

                        //payment_status = 1: Charge Financier, payment_status = 0: Not Charge Financier

                        foreach (BikeTransaction bikeTransaction in bikeTrans)
                        {
                            // Unlike the outsource and task paths, UpdateDate is also set here.
                            bikeTransaction.PaymentStatus = payment_status;
                            bikeTransaction.PaymentHistoryId = paymentHistory.PaymentHistoryId;
                            bikeTransaction.UpdateDate = DateTime.Now;
                        }

                        repo.SaveChanges();

                        // Ids gathered here are thrown away if a later account fails, since the
                        // catch replaces the list with null.
                        Result.Result.Add(paymentHistory.PaymentHistoryId);
                    }

                    dbContextTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbContextTransaction.Rollback();

                    Result.Result = null;
                    Result.SystemErrorMessage = ex.Message;
                }
            }
            return Result;
        }

        /// <summary>
        /// Settles whole tasks: for each given TaskID, every transaction of that task is loaded and
        /// stamped with the caller's name, then grouped by account into one PaymentHistory each.
        /// Prices count only surveyor-owned transactions, and only those are linked to the history,
        /// yet every loaded transaction of the account is marked paid.
        /// </summary>
        public MideFen.DataAccess.Object.BaseResult<bool> InsertPaymentHistoryByTaskId(List<BikeTransaction> bikeTrans, string payType, Authentication auth)
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            int payment_status = 1;
            // The authenticated user's first and last name, joined by a space, goes into UpdateBy.
            string username = auth.first_name + " " + auth.last_name;
            using (var dbTran = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<PaymentHistory> repo = new Repository<PaymentHistory>(_context);
                    BikeTransactionLogic bLogic = new BikeTransactionLogic(_context);
                    List<BikeTransaction> bikeTransNew = new List<BikeTransaction>();

                    for (int i = 0; i < bikeTrans.Count; i++)
                    {
                        var trans = bLogic.GetBikeTransactionByTaskId(bikeTrans[i].TaskID);
                        foreach (var item in trans)
                        {
                            item.UpdateBy = username;
                            bikeTransNew.Add(item);
                        }
                    }

                    var firstTransactionPerAccount = bikeTransNew.GroupBy(t => t.AccID).Select(s => s.First()).ToList();

                    foreach (var item in firstTransactionPerAccount)
                    {
                        var accountTransactions = bikeTransNew.Where(t => t.AccID == item.AccID).ToList();

                        double BasePrice = 0;
                        double BonusPrice = 0;

                        // A transaction of another owner adds nothing: normal surveyor 100, normal
                        // other owner 40 and bonus surveyor 20 give BasePrice 100 and BonusPrice
                        // 20.
                        BasePrice = accountTransactions.Where(t => t.TransactionType.Equals(BikeTransactionLogic.TransactionTypeNormal)
                                                                && t.TransactionOwner.Equals(BikeTransactionLogic.TransactionOwnerSurveyor)).Sum(s => s.Price).Value;
                        BonusPrice = accountTransactions.Where(t => t.TransactionType.Equals(BikeTransactionLogic.TransactionTypeBonus)
                                                                && t.TransactionOwner.Equals(BikeTransactionLogic.TransactionOwnerSurveyor)).Sum(s => s.Price).Value;

                        PaymentHistory paymentHistory = new PaymentHistory
                        {
                            AccId = item.AccID,
                            BasePrice = BasePrice,
                            BonusPrice = BonusPrice,
                            CreateDate = DateTime.Now,
                            Description = "",
                            Payday = DateTime.Now,
                            PayType = payType,
                            TotalPrice = BasePrice + BonusPrice
                        };

                        repo.Add(paymentHistory);
                        repo.SaveChanges();

                        //payment_status = 1: Charge Financier, payment_status = 0: Not Charge Financier
                        foreach (var transaction in accountTransactions)
                        {
                            // Non-surveyor transactions get payment status 1 but no
                            // PaymentHistoryId.
                            transaction.PaymentStatus = payment_status;
                            if (transaction.TransactionOwner.Equals(BikeTransactionLogic.TransactionOwnerSurveyor))
                            {
                                transaction.PaymentHistoryId = paymentHistory.PaymentHistoryId;
                            }
                        }

                        repo.SaveChanges();
                    }
                    dbTran.Commit();
                    Result.Result = true;
                }
                catch (Exception ex)
                {
                    dbTran.Rollback();
                    Result.Result = false;
                    Result.SystemErrorMessage = ex.Message;
                }
            }
            return Result;
        }

        /// <summary>
        /// Marks each account's unpaid transactions in the date range as cancelled (billing status
        /// 2), with the update time and user, inside one database transaction. Nothing is deleted
        /// or linked to a history, and the payment status is left as it was; the rows simply drop
        /// out of GetCurrentIncome. Any exception rolls back all accounts and returns false.
        /// </summary>
        public BaseResult<bool> CancelPayment(string[] accIds, string startDate, string endDate, string username)
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            int billing_status = 2;

            using (System.Data.Entity.DbContextTransaction dbTran = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<BikeTransaction> repo = new Repository<BikeTransaction>(_context);

                    // Set before the loop, so a run that reaches Commit reports true, even with an
                    // empty accIds array.
                    Result.Result = true;

                    BikeTransactionLogic bLogic = new BikeTransactionLogic(_context);

                    List<BikeTransaction> bikeTrans = new List<BikeTransaction>();

                    for (int i = 0; i < accIds.Length; i++)
                    {
                        Guid accId = Guid.Parse(accIds[i]);

                        bikeTrans = bLogic.GetBikeTransactionsForPayment(accId, startDate, endDate, BikeTransactionLogic.PAYMENT_STATUS_NOTPAY);

                        foreach (BikeTransaction bikeTransaction in bikeTrans)
                        {
                            bikeTransaction.BillingStatus = billing_status;
                            bikeTransaction.UpdateDate = DateTime.Now;
                            bikeTransaction.UpdateBy = username;
                        }

                        // Saves once per account, through a BikeTransaction repository on the same
                        // context.
                        repo.SaveChanges();
                    }

                    dbTran.Commit();
                }
                catch (Exception ex)
                {
                    dbTran.Rollback();

                    Result.Result = false;
                    Result.SystemErrorMessage = ex.Message;
                }
            }

            return Result;
        }
    }
}
