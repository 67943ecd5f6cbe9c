/*
 * Reads and writes insurer master data through generic repositories over one shared MyContext.
 * Queries filter insurers by ID, active flag and change time. GetInsurers turns changed insurers
 * into SyncInsurer rows and flags those a given company subscribes to. saveInsurer either inserts
 * an insurer with a generated ID or copies edited fields onto the stored one, all inside one
 * database transaction. On update it replaces the insurer's API and dep-config children and
 * upserts its departments. The save methods log errors and return them in a BaseResult instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MideFen.Library;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System.Linq.Expressions;
using MideFen.Business.Utility;
using System.Data.Entity.Infrastructure;

namespace MideFen.Business.Master
{
    public class InsurerLogic
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(InsurerLogic));
        /// <summary>
        /// Every repository in this class wraps this context, so the steps of one method see each
        /// other's pending changes; the parameterless constructor creates a new one.
        /// </summary>
        private MideFen.DataAccess.MyContext _context = null;
        public InsurerLogic()
        {
            _context = new DataAccess.MyContext();
        }

        public InsurerLogic(MideFen.DataAccess.MyContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Adds only the filters whose arguments differ from their defaults, so getInsurer()
        /// returns every insurer. Example: isActive true with lastSyncedDateTime set gives active
        /// insurers whose updateDate, or createDate when updateDate is null, is later than that
        /// time.
        /// </summary>
        public List<Insurer> getInsurer(string insID = "", bool? isActive = null,DateTime? lastSyncedDateTime=null)
        {
            Repository<Insurer> insurerRepo = new Repository<Insurer>(_context);
            IQueryable<Insurer> query = insurerRepo.GetQuery();
            if (insID != "")
            {
                query = query.Where(t => t.InsID == insID);
            }
            if(isActive != null)
            {
                query = query.Where(t => t.isActive == isActive);
            }

            if(lastSyncedDateTime != null)
            {
                query = query.Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value);
            }
            // Higher sort values come first, and equal sort values are ordered by InsName
            // ascending.
            query = query.OrderByDescending(t=>t.sort).ThenBy(t=>t.InsName);
            return query.ToList();
        }

        public Insurer getInsurerById(string insID)
        {
            Repository<Insurer> insurerRepo = new Repository<Insurer>(_context);
            IQueryable<Insurer> query = insurerRepo.GetQuery();
            query = query.Where(t => t.InsID == insID);
            // Returns null when no row matches and throws if more than one insurer has the ID.
            return query.SingleOrDefault();
        }

        public SubscribeInsurer getSubscribeInsurer(string insID = "")
        {
            Repository<SubscribeInsurer> repoSubscribeInsurer = new Repository<SubscribeInsurer>(_context);
            // Only subscriptions whose insurer is active count; with several matches the first is
            // returned, and with none, null.
            return repoSubscribeInsurer.GetQuery().Where(t => t.Insurer.isActive == true && t.insId == insID).FirstOrDefault();
        }

        /// <summary>
        /// Builds the sync payload for company comid: every insurer changed since
        /// lastSyncedDateTime (all of them when it is null), active or not, each carrying the
        /// company's subscription flags when it has one.
        /// </summary>
        public List<SyncInsurer> GetInsurers(DateTime? lastSyncedDateTime, Guid comid)
        {
            List<SyncInsurer> ret = new List<SyncInsurer>();

            Repository<SubscribeInsurer> repoSubscribeInsurer = new Repository<SubscribeInsurer>(_context);

            // Loads insurers through a second InsurerLogic with its own new MyContext, then
            // re-sorts them oldest change first by updateDate, or createDate where that is null;
            // this replaces getInsurer's order.
            var inslogic = new InsurerLogic();
            var insurers = inslogic.getInsurer("", null, lastSyncedDateTime)
                .OrderBy(x => x.updateDate != null ? x.updateDate : x.createDate);

            // The company's active subscriptions are loaded in one query and matched in memory for
            // each insurer.
            var subscribeIns = repoSubscribeInsurer.GetQuery().Where(t => t.Insurer.isActive == true && t.comId == comid).ToList();
            foreach(var item in insurers)
            {
                var subscribeInsurer = subscribeIns.Where(t => t.insId == item.InsID).FirstOrDefault();
                SyncInsurer response = new SyncInsurer();

                response.InsurerId = item.InsID;
                response.InsurerNameEN = item.InsName_en;
                response.InsurerNameTH = item.InsName;
                response.Tel = item.InsTel;
                response.Sort = item.sort;
                response.isActive = item.isActive;
                // Logo is Configurator.PathImage with the stored logo value appended by plain
                // string concatenation.
                response.Logo = Configurator.PathImage + item.logo;

                // Insurers without an active subscription keep SyncInsurer's own values for these
                // flags; only subscribed ones get isSupport set to true here.
                if (subscribeInsurer != null)
                {
                    response.isContact = subscribeInsurer.isContact;
                    response.isILertu = subscribeInsurer.isILertu;
                    response.isISP = subscribeInsurer.isISP;
                    response.isK4K = subscribeInsurer.isK4K;
                    response.isNA = subscribeInsurer.isNA;
                    response.isSupport = true;
                }
                ret.Add(response);
            }
            return ret;
        }

        public BaseResult<string> saveInsurer(Insurer obj, Authentication authen)
        {
            BaseResult<string> ret = new BaseResult<string>();

            string userName = authen != null ? authen.first_name + " " + authen.last_name : "";

            // Every write, including the SaveChanges calls inside removeApiThirdParty and
            // removeInsDepConfig, goes through _context in this transaction, so the rollback in
            // the catch undoes all of them.
            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<Insurer> repoInsurer = new Repository<Insurer>(_context);

                    GenerateID genID = new GenerateID(_context);
                    // A null or empty InsID selects the insert path; any other value is taken as
                    // an update of that ID.
                    if(obj.InsID == null || obj.InsID == "")
                    {
                        obj.InsID = genID.GetNewID(2);
                        obj.createBy = userName;
                        obj.createDate = DateTime.Now;
                        obj.updateBy = userName;
                        obj.updateDate = DateTime.Now;

                        // Dep-config children get the new insurer ID and audit fields before Add,
                        // so they go into the same insert as the insurer.
                        if(obj.InsurerDepConfig != null)
                        {
                            foreach (var item in obj.InsurerDepConfig)
                            {
                                item.createDate = DateTime.Now;
                                item.createBy = userName;
                                item.insId = obj.InsID;
                            }
                        }
                        repoInsurer.Add(obj);
                        repoInsurer.SaveChanges();
                    }
                    else
                    {
                        // If no insurer has this ID, nothing is written, yet the transaction still
                        // commits and Result is obj.InsID.
                        Insurer objUpdate = repoInsurer.Find(t => t.InsID == obj.InsID).FirstOrDefault();
                        if(objUpdate != null)
                        {
                            objUpdate.description = obj.description;
                            objUpdate.InsName = obj.InsName;
                            objUpdate.InsName_en = obj.InsName_en;
                            objUpdate.InsTel = obj.InsTel;
                            objUpdate.InsType = obj.InsType;
                            objUpdate.isActive = obj.isActive;
                            objUpdate.isContact = obj.isContact;
                            objUpdate.logo = obj.logo;
                            objUpdate.sort = obj.sort;
                            objUpdate.updateBy = userName;
                            objUpdate.updateDate = DateTime.Now;
                            objUpdate.BribeFenInsurerID = obj.BribeFenInsurerID;
                            objUpdate.InsurerRateGroupId = obj.InsurerRateGroupId;
                            objUpdate.Email = obj.Email;
                            //-- removeApiThirdParty
                            var apiThirdParty = objUpdate.apiThirdparty.ToList();
                            if(apiThirdParty != null)
                            {
                                // The existing rows are first copied into a list, so the loop does
                                // not enumerate a navigation collection that the removals change;
                                // each row is deleted and saved one at a time.
                                foreach (var item in apiThirdParty)
                                {
                                    removeApiThirdParty(item);
                                }
                            }
                            if(obj.apiThirdparty != null)
                            {
                                foreach (var item in obj.apiThirdparty)
                                {
                                    item.createDate = DateTime.Now;
                                    item.createBy = userName;                                }
                                // The incoming collection replaces the old one, so after the save
                                // the insurer holds exactly the API rows sent in obj.
                                objUpdate.apiThirdparty = obj.apiThirdparty;
                            }

                            
                            //-- removeInsDepConfig
                            var insDepConfig = objUpdate.InsurerDepConfig.ToList();
                            if(insDepConfig != null)
                            {
                                foreach (var item in insDepConfig)
                                {
                                    // Dep-config rows follow the same pattern: delete every stored
                                    // row, then attach the incoming ones with fresh audit fields.
                                    removeInsDepConfig(item);
                                }
                            }
                            if(obj.InsurerDepConfig != null)
                            {
                                foreach (var item in obj.InsurerDepConfig)
                                {
                                    item.createDate = DateTime.Now;
                                    item.createBy = userName;
                                }
                                objUpdate.InsurerDepConfig = obj.InsurerDepConfig;
                            }

                            
                            // Departments are upserted by InsurerDepartmentId: a row that is found
                            // gets the edited fields, and an unknown ID is inserted. Stored
                            // departments that are missing from obj are left as they are.
                            if(obj.InsurerDepartments != null)
                            {
                                Repository<InsurerDepartment> rpositoryInsDeps = new Repository<InsurerDepartment>(_context);

                                foreach (var item in obj.InsurerDepartments)
                                {
                                    InsurerDepartment insDeps = rpositoryInsDeps.Find(t => t.InsurerDepartmentId == item.InsurerDepartmentId).FirstOrDefault();
                                    if (insDeps != null)
                                    {
                                        insDeps.UpdateDate = DateTime.Now;
                                        insDeps.UpdateBy = userName;
                                        insDeps.IsActive = item.IsActive;
                                        insDeps.Sort = item.Sort;
                                        insDeps.InsurerDepartmentName = item.InsurerDepartmentName;
                                        insDeps.InsurerDepartmentDesc = item.InsurerDepartmentDesc;

                                    }
                                    else
                                    {
                                        item.UpdateDate = DateTime.Now;
                                        item.UpdateBy = userName;
                                        item.CreateDate = DateTime.Now;
                                        item.CreateBy = userName;
                                        rpositoryInsDeps.Add(item);
                                    }
                                }

                            }
                            // This one call saves the copied fields, the new child collections and
                            // the department changes together.
                            repoInsurer.SaveChanges();
                        }
                    }
                    // On update this is the ID the caller sent; on insert it is the one generated
                    // above.
                    ret.Result = obj.InsID;
                    dbContextTransaction.Commit();

                }
                catch (Exception ex)
                {
                    // On any failure the caller gets an empty Result and the exception message,
                    // and the changes are rolled back.
                    ret.Result = "";
                    ret.Message = ex.Message;

                    dbContextTransaction.Rollback();

                    logger.Error(String.Format("Method = {0},User = {1}", "saveInsurer", userName), ex);
                }
            }
            return ret;
        }
        /// <summary>
        /// Changes only RunningId on the insurer that matches obj.InsID, in its own transaction.
        /// Result is not set on success; on failure it is empty, with the message, and "System" is
        /// logged as the user.
        /// </summary>
        public BaseResult<string> UpdateInsurerRunNo(Insurer obj)
        {
            BaseResult<string> ret = new BaseResult<string>();

            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<Insurer> repoInsurer = new Repository<Insurer>(_context);


                    {
                        Insurer objUpdate = repoInsurer.Find(t => t.InsID == obj.InsID).FirstOrDefault();
                        if (objUpdate != null)
                        {
                           objUpdate.RunningId =obj.RunningId;
                            repoInsurer.SaveChanges();
                        }
                    }
                    dbContextTransaction.Commit();

                }
                catch (Exception ex)
                {
                    ret.Result = "";
                    ret.Message = ex.Message;

                    dbContextTransaction.Rollback();

                    logger.Error(String.Format("Method = {0},User = {1}", "UpdateInsurerRunNo", "System"), ex);
                }
            }
            return ret;
        }
        /// <summary>
        /// Deletes and saves at once; when called from saveInsurer, this runs inside that method's
        /// open transaction.
        /// </summary>
        public void removeApiThirdParty(apiThirdpaty obj)
        {
            Repository<apiThirdpaty> repoApiThirdParty = new Repository<apiThirdpaty>(_context);
            repoApiThirdParty.Remove(obj);
            repoApiThirdParty.SaveChanges();
        }

        public void removeInsDepConfig(InsurerDepConfig obj)
        {
            Repository<InsurerDepConfig> repoInsDepConfig = new Repository<InsurerDepConfig>(_context);
            repoInsDepConfig.Remove(obj);
            repoInsDepConfig.SaveChanges();
        }

        /// <summary>
        /// Returns the sub-department rows whose DepId equals departmentId, or an empty list when
        /// none match.
        /// </summary>
        public List<InsurerSubDepartment> GetSubscribeInsurerDepartment(string departmentId)
        {
            Repository<InsurerSubDepartment> repoSubscribeInsurerDepartment = new Repository<InsurerSubDepartment>(_context);
            return repoSubscribeInsurerDepartment.GetQuery().Where(t => t.DepId == departmentId).ToList();

        }

        public List<InsurerDepartment> GetSubscribeInsurerDepartmentByInsurerId(string insurerId)
        {
            Repository<InsurerDepartment> repoSubscribeInsurerDepartment = new Repository<InsurerDepartment>(_context);
            return repoSubscribeInsurerDepartment.GetQuery().Where(t => t.InsId == insurerId).ToList();

        }

        /// <summary>
        /// Returns null for an id with no department.
        /// </summary>
        public InsurerDepartment GetInsureDepartmentById(int id)
        {
            Repository<InsurerDepartment> repoInsureDepartment = new Repository<InsurerDepartment>(_context);
            return repoInsureDepartment.GetQuery().Where(t => t.InsurerDepartmentId == id).FirstOrDefault();
        }

        /// <summary>
        /// Collects the sub-department rows for insurerDepartmentId, then passes them to an
        /// AccountProfileLogic on its own new context, which resolves them into account profiles.
        /// </summary>
        public List<AccountProfile> GetAccountProfileByInsdeptId(int insurerDepartmentId)
        {
            Repository<InsurerSubDepartment> repoSubscribeInsurerDepartment = new Repository<InsurerSubDepartment>(_context);

            List<InsurerSubDepartment> query = repoSubscribeInsurerDepartment.GetQuery().Where(t => t.InsurerDepartmentId == insurerDepartmentId).ToList();

            AccountProfileLogic accountProfileLogic = new AccountProfileLogic();

            var listAccountProfile = accountProfileLogic.GetAccountProfileByInsurerSubDepartments(query);

            return listAccountProfile;

        }
    }
}
