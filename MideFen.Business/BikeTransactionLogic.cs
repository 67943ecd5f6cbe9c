/*
 * Creates, reprices and looks up per-task payment rows (BikeTransaction) for surveyor ("sur") and
 * insurer ("ins") owners. CalCulationBonus adds bonus rows: one for each weekly special day
 * matching the completion day, and a volume bonus once enough not-yet-counted rows exist this
 * month. SaveBikeTransaction adds a row or overwrites an unpaid one. UpdateDistanceByTaskId
 * re-prices a task's normal surveyor rows after a distance change. The query methods select rows
 * for payment, payment history, token, task or outsourced accounts. Repositories and TaskLogic,
 * PricingLogic and SpecialDayLogic are all built on the shared _context; the ServiceRateLogic in
 * CalCulationBonus uses its parameterless constructor instead.
 */
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;

namespace MideFen.Business
{
    public class BikeTransactionLogic
    {
        /// <summary>
        /// Comes either from the caller or, with the parameterless constructor, from a new
        /// MyContext created per instance.
        /// </summary>
        private MyContext _context = null;

        #region Constructor

        public BikeTransactionLogic()
        {
            _context = new MyContext();
        }

        public BikeTransactionLogic(MyContext context)
        {
            _context = context;
        }


        #endregion

        private static readonly ILog logger = LogManager.GetLogger(typeof(BikeTransactionLogic));

        /// <summary>
        /// Values stored in TransactionType; bonus rows come from CalCulationBonus, and the
        /// repricing and lookup filters work on normal rows.
        /// </summary>
        public static readonly string TransactionTypeNormal       = "normal";
        public static readonly string TransactionTypeBonus        = "bonus";

        /// <summary>
        /// Values stored in TransactionOwner; "sur" is also matched by substring in
        /// UpdateDistanceByTaskId.
        /// </summary>
        public static readonly string TransactionOwnerSurveyor    = "sur";
        public static readonly string TransactionOwnerInsurer     = "ins";

        public static readonly int SURVICE_RATE_BANGKOK = 0;
        public static readonly int SURVICE_RATE_DEFAULT = 99999;
        public static readonly int SURVICE_RATE_OUTSOURCE = -1;

        /// <summary>
        /// Used together in UpdateDistanceByTaskId: a bike task whose price rate config id is 3 is
        /// priced at a flat 250 instead of the distance price.
        /// </summary>
        public static readonly int PriceRateConfigIDNotInAroundCapital = 3;
        public static readonly int ServiceRateBroadcastNotInAroundCapital = 250;
        /// <summary>
        /// PaymentStatus value that SaveBikeTransaction requires before overwriting a row, and that
        /// GetBikeTransactionOutSource selects.
        /// </summary>
        public static readonly int PAYMENT_STATUS_NOTPAY = 0;

        /// <summary>
        /// Returns the first third-party account row for the id, or null when none exists.
        /// </summary>
        private MideFen.DataAccess.Entity.accThirdpaty getAccThirdparybyId(Guid accId) {
            var accRepo = new Repository<MideFen.DataAccess.Entity.accThirdpaty>(_context);
            return accRepo.Find(x => x.accId == accId).FirstOrDefault();
        }

        /// <summary>
        /// Result true means no exception occurred, not that any bonus was added. For example, with
        /// BonusCount 10 and 12 eligible rows this month, one bonus row of BonusPrice is added, 10
        /// rows are marked counted, and 2 stay eligible for a later call.
        /// </summary>
        public BaseResult<bool> CalCulationBonus(Guid AccId, string TaskId)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            int PriceRateConfigCountBonus = 10;
            double PriceRateConfigPriceBonus = 100;
            try
            {
                // Row states as this method uses them: 0 is still eligible for the volume count, 1
                // has been counted toward a bonus, and 2 marks a bonus row itself, which keeps
                // bonus rows out of later counts.
                var IsCalculationBonusNo = 0;
                var IsCalculationBonusYes = 1;
                var IsCalculationBonusTotal = 2;

                var repo = new Repository<BikeTransaction>(_context);
                var taskLogic = new TaskLogic(_context);
                var serviceRateLogic = new ServiceRateLogic();
                var specialDayLogic = new SpecialDayLogic(_context);
                // Exactly one surveyor row per task and account is expected. A second match makes
                // SingleOrDefault throw, and no match leaves null, whose ServiceRateID read
                // throws; both end in the catch with Result false.
                var bikeTransaction = repo.GetQuery().Where(t => t.TaskID == TaskId && t.AccID == AccId && t.TransactionOwner == TransactionOwnerSurveyor).SingleOrDefault();
                var serviceRate = serviceRateLogic.GetServiceRateByServiceRateId(bikeTransaction.ServiceRateID);

                PriceRateConfigCountBonus = serviceRate.PriceRateConfig.BonusCount;
                PriceRateConfigPriceBonus = serviceRate.PriceRateConfig.BonusPrice;

                var specialDays = specialDayLogic.GetSpecialDayByConfigId(serviceRate.ConfigId);
                var task = taskLogic.GetTaskById(TaskId);
                // The completion date is the creation time of the approve-image log entry, or the
                // current time when the task has no such entry.
                var taskProcessLog = task.TaskProcessLogs.Where(t => t.taskProcessId == TaskLogic.StatusApproveImage).FirstOrDefault();
                DateTime SurveyorServiceCompletedDate = DateTime.Now;
                if (taskProcessLog != null)
                {
                    SurveyorServiceCompletedDate = taskProcessLog.createDate.Value;
                }

                #region Special Day

                //คำนวณ SpecialDay
                if (specialDays != null)
                {
                    foreach (var specialDay in specialDays)
                    {
                        // Only weekly special days are checked. Because GetDayOfWeek returns
                        // Monday for any code it does not recognize, such a code matches tasks
                        // completed on a Monday.
                        if (specialDay.IsSpecialDayTypeWeek && SurveyorServiceCompletedDate.DayOfWeek == GetDayOfWeek(specialDay.SpecialDayCode))
                        {
                            var saveBikeTransactionSpecialDay = new BikeTransaction()
                            {
                                AccID = AccId,
                                Price = specialDay.SpecialDayPrice,
                                TaskID = TaskId,
                                TransactionType = TransactionTypeBonus,
                                TransactionOwner = TransactionOwnerSurveyor,
                                IsCalculationBonus = IsCalculationBonusTotal,
                                CreateDate = DateTime.Now,
                                UpdateDate = DateTime.Now,
                                SpecialDayId = specialDay.SpecialDayID,
                                Status = 200
                            };
                            // Special-day lines are added and saved here, so they reach the
                            // database whether or not the volume bonus branch runs.
                            repo.Add(saveBikeTransactionSpecialDay);
                            repo.SaveChanges();
                        }
                    }
                }

                #endregion

                #region Monthy Serrvice

                //คำน bonus เปิด Tm 10 งาน หรือไม่ แล้วแต่ Configuration

                var serviceRateIds = serviceRateLogic.GetServiceRatesByServiceRateId(bikeTransaction.ServiceRateID).Select(s => s.ID);
                // The month window uses the current date, not the completion date, so rows are
                // counted by when they were created.
                var dateNow = DateTime.Now;
                // Rows from every service rate returned for this row's rate id count together, as
                // long as they are successful surveyor rows still marked 0.
                var query = repo.GetQuery().Where(t => t.AccID == AccId && t.IsCalculationBonus == IsCalculationBonusNo && serviceRateIds.Contains(t.ServiceRateID) && t.Status == 200 && t.TransactionOwner == TransactionOwnerSurveyor && t.CreateDate.Month == dateNow.Month && t.CreateDate.Year == dateNow.Year);
                var result_tran = query.ToList();
                var result_count = result_tran.Count;
                // When BonusCount is 0, this test always passes, and a bonus row is added while
                // the loop marks nothing.
                if (result_count >= PriceRateConfigCountBonus)
                {
                    //save
                    var transactionBonusHistory = new BikeTransaction()
                    {
                        AccID = AccId,
                        Price = PriceRateConfigPriceBonus,
                        TaskID = TaskId,
                        TransactionType = TransactionTypeBonus,
                        TransactionOwner = TransactionOwnerSurveyor,
                        IsCalculationBonus = IsCalculationBonusTotal,
                        Status = 200,
                        CreateDate = DateTime.Now,
                        UpdateDate = DateTime.Now
                    };
                    repo.Add(transactionBonusHistory);

                    //update bkt
                    for (int i = 0; i < PriceRateConfigCountBonus; i++)
                    {
                        // The first BonusCount rows in the order the query returned them are
                        // marked. No ordering is applied, so which rows remain at 0 follows
                        // database order.
                        var item = result_tran[i];
                        item.IsCalculationBonus = IsCalculationBonusYes;
                        item.UpdateDate = DateTime.Now;
                    }

                    // This single save writes the new bonus row and the marked rows together.
                    repo.SaveChanges();
                }

                #endregion

                result.Result = true;
            }
            catch (Exception ex)
            {
                // Failures are reported through the result instead of being thrown, with the
                // exception text kept in SystemErrorMessage.
                result.Result = false;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }
        
        /// <summary>
        /// Upsert keyed on account, task, owner and type. A row that has already been paid is left
        /// untouched, yet the method still returns Result true.
        /// </summary>
        public BaseResult<bool> SaveBikeTransaction(BikeTransaction obj)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            try
            {
                var repo = new Repository<BikeTransaction>(_context);
                // SingleOrDefault throws if the key matches more than one row, and the catch then
                // reports the failure.
                var v_exists = repo.GetQuery().Where(t => t.AccID == obj.AccID && t.TaskID == obj.TaskID && t.TransactionOwner == obj.TransactionOwner && t.TransactionType == obj.TransactionType).SingleOrDefault();
                // Both dates are stamped on obj, but an update copies only UpdateDate, so an
                // existing row keeps its original CreateDate.
                obj.CreateDate = DateTime.Now;
                obj.UpdateDate = DateTime.Now;
                //ไม่เคยเก็บมาก่อน
                if (v_exists == null)
                {
                    repo.Add(obj);
                    repo.SaveChanges();
                }
                else
                {
                    //ถ้าเก็บเคย update ใหม่ เอาแบบไม่ยังไม่จ่าย
                    if (v_exists.PaymentStatus == PAYMENT_STATUS_NOTPAY)
                    {
                        // AccID, TaskID, Token and any field not listed here keep their stored
                        // values. TransactionType and TransactionOwner are equal to the lookup
                        // key, so copying them changes nothing.
                        v_exists.Distance = obj.Distance;
                        v_exists.Price = obj.Price;
                        v_exists.ServiceRateID = obj.ServiceRateID;
                        v_exists.Status = obj.Status;
                        v_exists.AmphurCode = obj.AmphurCode;
                        v_exists.AmphurNameGoogle = obj.AmphurNameGoogle;
                        v_exists.ErrorMessage = obj.ErrorMessage;
                        v_exists.PaymentStatus = obj.PaymentStatus;
                        v_exists.TransactionType = obj.TransactionType;
                        v_exists.TransactionOwner = obj.TransactionOwner;
                        v_exists.UpdateDate = obj.UpdateDate;
                        v_exists.DistrictCode = obj.DistrictCode;
                        v_exists.DistrictNameGoogle = obj.DistrictNameGoogle;
                        v_exists.Place = obj.Place;
                        //บันทึกการแก้ไขใหม่
                        repo.SaveChanges();
                    }
                }
                result.Result = true;
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns the surveyor price from the last row processed, or 0 when no row matches or the
        /// call fails. A null serviceRateID becomes rate id 0 through Convert.ToInt32.
        /// </summary>
        public BaseResult<double> UpdateDistanceByTaskId(string taskId, double distance, int? serviceRateID, double total, Authentication auth)
        {
            BaseResult<double> result = new BaseResult<double>();
            try
            {
                var repo = new Repository<BikeTransaction>(_context);
                var serviceRateLogic = new ServiceRateLogic(_context);
                // Reading the names from auth throws when auth is null, and the method then
                // returns 0 with an error status.
                var crudBy = auth.first_name + " " + auth.last_name;

                var taskLogic = new TaskLogic(_context);
                var task = taskLogic.GetTaskById(taskId);

                // Owner is matched by substring rather than equality, so every owner value
                // containing "sur" gets its distance, rate and bonus state updated. The price is
                // changed only on rows whose owner is exactly "sur".
                var bikeTransactions = repo.GetQuery().Where(t => t.TaskID == taskId && t.TransactionType == TransactionTypeNormal && t.TransactionOwner.Contains("sur")).ToList();
                if (bikeTransactions != null)
                {
                    double surveyorPrice = 0.0;

                    foreach (var item in bikeTransactions)
                    {
                        var serviceRate = serviceRateLogic.GetServiceRateByServiceRateId(Convert.ToInt32(serviceRateID));
                        item.ServiceRateID = Convert.ToInt32(serviceRateID);
                        // Each row is priced with the same distance, rate and total, so every row
                        // in the loop gets the same pricing result.
                        var pricing = new PricingLogic(_context).CalculationByDistance(distance, serviceRate, total);
                        surveyorPrice = pricing.SurveyorPrice;
                        if (item.TransactionOwner == TransactionOwnerSurveyor)
                        {
                            // The flat rate also replaces the returned price. For example, a
                            // computed 180 becomes 250 both on the row and in the result.
                            if (task.IsBike.HasValue && task.IsBike.Value && serviceRate.PriceRateConfig.ConfigId == PriceRateConfigIDNotInAroundCapital)
                            {
                                item.Price = ServiceRateBroadcastNotInAroundCapital;
                                surveyorPrice = ServiceRateBroadcastNotInAroundCapital;
                            }
                            else
                            {
                                item.Price = pricing.SurveyorPrice;
                            }
                        }


                        // Rows already counted toward a bonus (1) keep that state. Other rows are
                        // set to 3 under config 4, or reset to 0, which makes them eligible again
                        // for CalCulationBonus's volume count.
                        if (item.IsCalculationBonus != 1)
                        {
                            if (serviceRate.ConfigId == 4)
                            {
                                 item.IsCalculationBonus = 3;
                            }
                            else
                            {
                                item.IsCalculationBonus = 0;
                            }
                        }

                        // The stored distance is the one the pricing result reports, not the raw
                        // argument.
                        item.Distance = pricing.Distance;
                        item.UpdateDate = DateTime.Now;
                        item.UpdateBy = crudBy;
                    }

                    repo.SaveChanges();
                    result.Result = surveyorPrice;
                }

            }
            catch (Exception ex)
            {
                result.Result = 0.0;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// IsNotPay is the PaymentStatus value to match, so passing 0 returns unpaid rows. Rows
        /// with BillingStatus 2 or a Status other than 200 are excluded.
        /// </summary>
        public List<BikeTransaction> GetBikeTransactionsForPayment(Guid AccId, string StartDate="", string EndDate="", int IsNotPay=0)
        {
            int StatusSuccess = 200;
            int StatustNotBilling = 2;
            var repo = new Repository<BikeTransaction>(_context);
            var query = repo.GetQuery().Where(t => t.AccID == AccId && t.PaymentStatus == IsNotPay && t.TransactionOwner == TransactionOwnerSurveyor && t.BillingStatus != StatustNotBilling && t.Status == StatusSuccess);

            // The date filter applies only when both bounds are given. A bound that does not match
            // dd/MM/yyyy makes ParseExact throw out of this method, and the year is read in the
            // current culture's calendar.
            if (!String.IsNullOrEmpty(StartDate) && !String.IsNullOrEmpty(EndDate))
            {
                DateTime sDate = DateTime.ParseExact(StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                // The end bound is that day at 23:59:00, so rows created later in that final
                // minute fall outside the range.
                DateTime eDate = DateTime.ParseExact(EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                query = query.Where(t => t.CreateDate >= sDate && t.CreateDate <= eDate);
            }

            return query.ToList();
        }

        /// <summary>
        /// Selects by payment history id, returning the rows paid together under it.
        /// </summary>
        public List<BikeTransaction> GetBikeTransactionsById(Guid PaymentHistoryId)
        {
            var repo = new Repository<BikeTransaction>(_context);
            var query = repo.GetQuery().Where(t => t.PaymentHistoryId == PaymentHistoryId);
            return query.ToList();
        }

        public BikeTransaction GetBikeTransactionByTokenId(Guid token)
        {
            var repo = new Repository<BikeTransaction>(_context);
            var query = repo.GetQuery().Where(t => t.Token == token);
            // SingleOrDefault throws if more than one row shares the token.
            return query.SingleOrDefault();
        }

        public List<BikeTransaction> GetBikeTransactionByTaskId(string taskId)
        {
            var repo = new Repository<BikeTransaction>(_context);
            var query = repo.GetQuery().Where(t => t.TaskID == taskId);
            return query.ToList();
        }


        public BikeTransaction GetBikeTransactionByTaskIdForSurveyor(string taskId)
        {
            var repo = new Repository<BikeTransaction>(_context);
            // The type is not filtered, so the row returned may be a bonus row. Which matching row
            // comes first is not ordered.
            var query = repo.GetQuery().Where(t => t.TaskID == taskId && t.TransactionOwner == TransactionOwnerSurveyor);
            return query.FirstOrDefault();
        }

        public BikeTransaction GetBikeTransactionByTaskIdAndTransactionTypeNormalForSurveyorIgnoreBonus(string taskId)
        {
            var repo = new Repository<BikeTransaction>(_context);
            // Same lookup restricted to the normal type, so bonus rows are never returned.
            var query = repo.GetQuery().Where(t => t.TaskID == taskId && t.TransactionOwner == TransactionOwnerSurveyor && t.TransactionType == TransactionTypeNormal);
            return query.FirstOrDefault();
        }


        public BikeTransaction GetBikeTransactionByTaskIdForInsurer(string taskId)
        {
            var repo = new Repository<BikeTransaction>(_context);
            var query = repo.GetQuery().Where(t => t.TaskID == taskId && t.TransactionOwner == TransactionOwnerInsurer);
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Collects active accounts in outsourced departments of the company, narrowed to one
        /// department when depId is non-empty. It then returns their unpaid, successful surveyor
        /// rows.
        /// </summary>
        public List<BikeTransaction> GetBikeTransactionOutSource(Guid comId, string depId=null)
        {
            int IsNotPay = PAYMENT_STATUS_NOTPAY;
            int StatusSuccess = 200;
            var repoBKT = new Repository<BikeTransaction>(_context);


            var repoAccProfile = new Repository<AccountProfile>(_context);
            var queryAccProfile = repoAccProfile.GetQuery().Where(t => t.Dept.isOutSource == true && t.isActive == true && t.com_id == comId);
            if (!string.IsNullOrEmpty(depId))
            {
                queryAccProfile = queryAccProfile.Where(t => t.dev_id == depId);
            }
            // The account ids are loaded into a list first, so the next query filters with
            // Contains over a fixed set.
            List<Guid> accIds = queryAccProfile.Select(s => s.acc_id).ToList();


            var queryBKT = repoBKT.GetQuery().Where(t => accIds.Contains(t.AccID)
                && t.PaymentStatus == IsNotPay 
                && t.TransactionOwner == TransactionOwnerSurveyor
                && t.Status == StatusSuccess
                );
            return queryBKT.ToList();

        }



        #region Function

        /// <summary>
        /// Compares case-insensitively against English day names, so "SUNDAY" and "sunday" both
        /// give Sunday. Any other text returns Monday, and a null argument throws.
        /// </summary>
        public DayOfWeek GetDayOfWeek(String dayOfWeek)
        {
            if (dayOfWeek.ToLower() == DayOfWeek.Sunday.ToString().ToLower())
            {
                return DayOfWeek.Sunday;
            }
            else if (dayOfWeek.ToLower() == DayOfWeek.Monday.ToString().ToLower())
            {
                return DayOfWeek.Monday;
            }
            else if (dayOfWeek.ToLower() == DayOfWeek.Tuesday.ToString().ToLower())
            {
                return DayOfWeek.Tuesday;
            }
            else if (dayOfWeek.ToLower() == DayOfWeek.Wednesday.ToString().ToLower())
            {
                return DayOfWeek.Wednesday;
            }
            else if (dayOfWeek.ToLower() == DayOfWeek.Thursday.ToString().ToLower())
            {
                return DayOfWeek.Thursday;
            }
            else if (dayOfWeek.ToLower() == DayOfWeek.Friday.ToString().ToLower())
            {
                return DayOfWeek.Friday;
            }
            else if (dayOfWeek.ToLower() == DayOfWeek.Saturday.ToString().ToLower())
            {
                return DayOfWeek.Saturday;
            }
            return DayOfWeek.Monday;
        }


        #endregion
    }
}
