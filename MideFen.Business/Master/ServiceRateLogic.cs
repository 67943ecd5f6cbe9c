/*
 * Looks up and saves service rates matched on province, amphur and district codes.
 * GetServiceRateQuery applies whichever codes are non-empty, and GetServiceRate can then narrow
 * that list to rows with no district code. saveServiceRate uses both forms of lookup to decide
 * whether to insert a new rate or update an existing one. The save runs inside a database
 * transaction on the class's context and reports its outcome in a ServiceRateActionModel rather
 * than throwing.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Web;
namespace MideFen.Business.Master
{
    public class ServiceRateLogic
    {
        #region "Properties"

        private MyContext _context = null;
        private static readonly ILog logger = LogManager.GetLogger(typeof(ServiceRateLogic));
        #endregion

        #region "Constructor"

        public ServiceRateLogic()
        {
            _context = new MyContext();
        }
        public ServiceRateLogic(MyContext context)
        {
            _context = context;
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Get ServiceRate by ProvinceCode, AmphurCode, DistrictCode
        /// </summary>
        /// <param name="ProvinceCode"></param>
        /// <param name="AmphurCode"></param>
        /// <param name="DistrictCode"></param>
        /// <returns></returns>
        private List<ServiceRate> GetServiceRateQuery(string ProvinceCode, string AmphurCode, string DistrictCode)
        {
            Repository<ServiceRate> repo = new Repository<ServiceRate>(_context);
            IQueryable<ServiceRate> query = repo.GetQuery();

            // An empty or null code adds no filter, so with all three codes empty every rate is
            // returned; the query runs at once, and any later narrowing happens in memory.
            if (!string.IsNullOrEmpty(ProvinceCode))
            {
                query = query.Where(t => t.ProvinceCode == ProvinceCode);
            }
            if (!string.IsNullOrEmpty(AmphurCode))
            {
                query = query.Where(t => t.AmphurCode == AmphurCode);
            }
            if (!string.IsNullOrEmpty(DistrictCode))
            {
                query = query.Where(t => t.DistrictCode == DistrictCode);
            }

            return query.ToList();
        }
        #endregion

        #region Methods
        public List<ServiceRate> GetServiceRate(string ProvinceCode, string AmphurCode, string DistrictCode = "", bool AmphurPrice = false)
        {
            List<ServiceRate> listServiceRate = GetServiceRateQuery(ProvinceCode, AmphurCode, DistrictCode);
            // This filter runs when the district is null or the empty string.
            if (AmphurPrice && string.IsNullOrEmpty(DistrictCode))
            {
                // Keeps only amphur-level rows: with province P and amphur A given, a rate stored
                // for P, A and some district is dropped, while a rate for P and A with no district
                // stays.
                listServiceRate = listServiceRate.Where(t => t.DistrictCode == null || t.DistrictCode == "").ToList();
            }
            return listServiceRate;
        }

        public ServiceRate GetServiceRateByProvinceCodeIsActive(string ProvinceCode)
        {
            Repository<ServiceRate> repo = new Repository<ServiceRate>(_context);
            var query = repo.GetQuery();

            // Rows whose IsActive is null count as inactive; returns null when the province has no
            // active rate.
            return query.Where(t => t.ProvinceCode == ProvinceCode && t.IsActive.HasValue && t.IsActive.Value).FirstOrDefault();
        }  
        public ServiceRate GetServiceRateByServiceRateId(int ServiceRateId)
        {
            Repository<ServiceRate> repo = new Repository<ServiceRate>(_context);
            // Returns null when no rate has this id.
            return repo.GetQuery().Where(t => t.ID == ServiceRateId).FirstOrDefault();
        } 
        public List<ServiceRate> GetServiceRatesByServiceRateId(int ServiceRateId)
        {
            Repository<ServiceRate> repo = new Repository<ServiceRate>(_context);
            
            // Returns every rate that shares the ConfigId of the given rate, that rate included.
            // The id must exist: SingleOrDefault yields null for a missing id, and reading
            // ConfigId from null throws.
            int configId = repo.GetQuery().Where(s => s.ID == ServiceRateId).SingleOrDefault().ConfigId;
            return repo.GetQuery().Where(t => t.ConfigId == configId).ToList();
        }

        /// <summary>
        /// save and edit ServiceRate
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="authen"></param>
        /// <returns></returns>
        public BaseResult<ServiceRateActionModel> saveServiceRate(ServiceRate obj, Authentication authen)
        {
            BaseResult<ServiceRateActionModel> ret = new BaseResult<ServiceRateActionModel>();
            ret.Result = new ServiceRateActionModel();
            string userName = authen != null ? authen.first_name + " " + authen.last_name : "";
            // Commit runs only after SaveChanges and the result are set; both catches roll back
            // instead.
            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<ServiceRate> repo = new Repository<ServiceRate>(_context);
                    // The first lookup matches the codes as given; the second also requires a
                    // district-free row when the district is null or "".
                    ServiceRate serviceRate = GetServiceRate(obj.ProvinceCode, obj.AmphurCode, obj.DistrictCode).FirstOrDefault();
                    // When a district code is given, the AmphurPrice narrowing does not apply, so
                    // both lookups run the same query and find the same row.
                    ServiceRate svRateDefault = GetServiceRate(obj.ProvinceCode, obj.AmphurCode, obj.DistrictCode, true).FirstOrDefault();
                    // A new row is added only when the district-aware lookup finds no existing rate.
                    if (svRateDefault == null)
                    {
                        obj.createBy = userName;
                        obj.createDate = System.DateTime.Now;

                        obj.updateBy = userName;
                        obj.updateDate = System.DateTime.Now;
                        repo.Add(obj);
                    }
                    else if (obj.DistrictCode == null && svRateDefault != null)
                    {
                        // Reached only for a null district when an amphur-level row exists; that
                        // row is updated in place with the incoming codes, rates and ConfigId.
                        // Example: saving P, A, null when a row for P and A with no district
                        // already exists updates that row instead of adding a second one.
                        ServiceRate svR = repo.Find(t => t.ID == svRateDefault.ID).FirstOrDefault();
                        svR.ProvinceCode = obj.ProvinceCode;
                        svR.AmphurCode = obj.AmphurCode;
                        svR.DistrictCode = obj.DistrictCode;
                        svR.updateBy = userName;
                        svR.updateDate = System.DateTime.Now;

                        svR.ConfigId = obj.ConfigId;
                        svR.InsurerRate = obj.InsurerRate;
                        svR.SurveyorRate = obj.SurveyorRate;
                    }
                    else
                    {
                        // Reached when a district code is given, or is the empty string, and a
                        // matching row exists; the first row found by the plain lookup is updated.
                        ServiceRate svR = repo.Find(t => t.ID == serviceRate.ID).FirstOrDefault();
                        svR.ProvinceCode = obj.ProvinceCode;
                        svR.AmphurCode = obj.AmphurCode;
                        svR.DistrictCode = obj.DistrictCode;
                        svR.updateBy = userName;
                        svR.updateDate = System.DateTime.Now;

                        svR.ConfigId = obj.ConfigId;
                        svR.InsurerRate = obj.InsurerRate;
                        svR.SurveyorRate = obj.SurveyorRate;
                    }

                    repo.SaveChanges();

                    #region Return
                    // In both update branches this returns the incoming object, not the tracked
                    // row that was saved.
                    ret.Result.ServiceRate = obj;
                    ret.Result.Success = true;
                    #endregion Return 
                    transaction.Commit();
                }
                catch (DbEntityValidationException ex)
                {
                    // Logs each failing entity's type and state, then each of its property errors,
                    // before the shared failure handling below.
                    foreach (var eve in ex.EntityValidationErrors)
                    {
                        logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:", eve.Entry.Entity.GetType().Name, eve.Entry.State));
                        foreach (var ve in eve.ValidationErrors)
                        {
                            logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"", ve.PropertyName, ve.ErrorMessage));
                        }
                    }
                    ret.Result.Success = false;
                    ret.Result.ServiceRate = null;
                    ret.Message = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "saveServiceRate", userName), ex);
                    transaction.Rollback();
                }
                catch (Exception ex)
                {
                    // Any other exception gets the same outcome, without the per-property details.
                    ret.Result.Success = false;
                    ret.Result.ServiceRate = null;
                    ret.Message = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "saveServiceRate", userName), ex);
                    transaction.Rollback();
                }
            }
            return ret;
        }
        #endregion
    }

    /// <summary>
    /// Result of saveServiceRate: Success with the passed-in rate, or false with ServiceRate set to
    /// null and the error text in the surrounding BaseResult's Message.
    /// </summary>
    public class ServiceRateActionModel
    {
        #region Properties 
        public bool Success { get; set; }
        public ServiceRate ServiceRate { get; set; }
        #endregion  
    }
}
