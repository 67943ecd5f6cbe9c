/*
 * Reads and saves company records and their subscribed insurers through Repository instances built
 * over one MyContext that every method shares. The query methods build an IQueryable, add optional
 * filters, and call ToList, so filtering runs in the database. saveCompany rejects a duplicate
 * com_code, then either inserts a new company or replaces an existing company's insurer links and
 * fields, all inside one database transaction. It calls removeSubscribeInsurer for each old link,
 * which saves through the same context while that transaction is open.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    public class CompanyLogic
    {
        /// <summary>
        /// Every repository this class creates uses this context. The parameterless constructor
        /// makes its own context; the other constructor takes one passed in, so callers can share a
        /// context across logic classes.
        /// </summary>
        MyContext _context = null;
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(CompanyLogic));

        public CompanyLogic()
        {
            _context = new MyContext();
        }
        public CompanyLogic(MyContext context)
        {
            _context = context;
        }
        /// <summary>
        /// Guid.Empty for comId and null for isActive each mean no filter on that column, so a call
        /// with no arguments returns every company.
        /// </summary>
        public List<Company> getCompany(Guid comId = new Guid(), bool? isActive = null)
        {
            Repository<Company> cRepo = new Repository<Company>(_context);

            var cData = cRepo.GetQuery();

            if(comId != Guid.Empty)
            {
                cData = cData.Where(t => t.comId == comId);
            }
            if(isActive != null)
            {
                cData = cData.Where(t => t.isActive == isActive);
            }

            return cData.ToList();
        }

        public List<Insurer> getCompanySubIns(Guid comId = new Guid(), bool? isActive = null)
        {
            Repository<Company> cRepo = new Repository<Company>(_context);

            var cData = cRepo.GetQuery();

            if (comId != Guid.Empty)
            {
                cData = cData.Where(t => t.comId == comId);
            }
            if (isActive != null)
            {
                cData = cData.Where(t => t.isActive == isActive);
            }

            // Flattens each matching company's subscribeInsurer links into insurer fields, keeps
            // only active insurers, and sorts by sort descending, then by name. For example, sorts
            // 5, 1, 5 with names B, C, A come out as A(5), B(5), C(1). The first ToList runs the
            // query, and the Insurer objects are then built in memory. An insurer linked to
            // several matched companies appears once per company.
            return cData
                        .SelectMany(c => c.subscribeInsurer
                                    , (c, s) => new {
                                        insId = s.insId
                                        , insName = s.Insurer.InsName
                                        , sort = s.Insurer.sort
                                        , isActive = s.Insurer.isActive
                                        , runningId = s.Insurer.RunningId
                                    }
                            )
                        .Where(t => t.isActive == true)
                        .OrderByDescending(t => t.sort)
                        .ThenBy(t => t.insName)
                        .ToList()
                        .Select(t => new Insurer {
                            InsID = t.insId
                            , InsName = t.insName
                            , sort = t.sort
                            , RunningId = t.runningId
                        }).ToList();
        }
        public Company GetCompanyById(Guid ComId)
        {
            Repository<Company> repo = new Repository<Company>(_context);
            // SingleOrDefault returns null when no company has this id and throws if more than one
            // does.
            return repo.GetQuery().Where(t => t.comId == ComId).SingleOrDefault();
        }

        public List<Company> GetCompanyByInsId(string insId)
        {
            Repository<Company> repo = new Repository<Company>(_context);
            // Pairs every company with each of its insurer links and keeps the companies linked to
            // insId. A company appears once per matching link.
            return repo.GetQuery()
                        .SelectMany(c => c.subscribeInsurer
                                    , (company, subins) => new { company, subins })            
                        .Where(t => t.subins.insId == insId)
                        .Select(t => t.company)
                        .ToList();
        }

        /// <summary>
        /// Matches GetCompanyByInsId but also requires companyTypeId 1001.
        /// </summary>
        public List<Company> GetCompanyInsureByInsId(string insId)
        {
            Repository<Company> repo = new Repository<Company>(_context);
            return repo.GetQuery()
                        .SelectMany(c => c.subscribeInsurer
                                    , (company, subins) => new { company, subins })
                        .Where(t => t.subins.insId == insId && t.company.companyTypeId == 1001)                        
                        .Select(t => t.company)
                        .ToList();
        }

        public BaseResult<bool> saveCompany(Company obj, Authentication authen)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            // This name is stored in createBy and updateBy. It is empty when no authentication is
            // given.
            string name = authen != null ? authen.first_name + " " + authen.last_name : "";
            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<Company> cRepo = new Repository<Company>(_context);
                    // Counts other companies with the same com_code. Excluding obj.comId lets an
                    // existing company keep its own code when it is updated.
                    int duplicateCodeCount = cRepo.GetQuery().Where(t => t.com_code.Equals(obj.com_code) && t.comId != obj.comId).Count();

                    if (duplicateCodeCount > 0)
                    {
                        // On a duplicate code nothing is written and the transaction is never
                        // committed, so it ends without changes when disposed.
                        result.Result = false;
                        result.Message = "ชื่อย่อบริษัทซ้ำกับในระบบ";
                    } else
                    {
                        // An empty comId marks a new company to insert.
                        if (obj.comId == Guid.Empty)
                        {
                            obj.createBy = name;
                            obj.createDate = DateTime.Now;
                            obj.updateBy = name;
                            obj.updateDate = DateTime.Now;
                            // Copies the type id onto companyTypeId and clears the navigation
                            // property before Add, so only the id carries the type.
                            obj.companyTypeId = obj.comType.comTypeId;
                            obj.comType = null;
                            cRepo.Add(obj);
                            cRepo.SaveChanges();
                        }
                        else
                        {
                            Company aCompanyView = cRepo
                                .Find(t => t.comId == obj.comId)
                                .FirstOrDefault();

                            // If no company has this comId, nothing is saved, yet Result is still
                            // set to true and the transaction is committed.
                            if (aCompanyView != null)
                            {
                                // Copies the links into a list first, so the loop does not
                                // enumerate the navigation collection while the deletes change it.
                                List<SubscribeInsurer> lstOldSubIns = aCompanyView.subscribeInsurer.ToList<SubscribeInsurer>();
                                foreach (SubscribeInsurer sub in lstOldSubIns)
                                {
                                    removeSubscribeInsurer(sub);
                                }

                                // Once the old links are deleted, the incoming links become the
                                // company's new set and are saved together with the field changes
                                // below.
                                aCompanyView.subscribeInsurer = obj.subscribeInsurer;
                               
                                aCompanyView.com_code = obj.com_code;
                                aCompanyView.comName = obj.comName;
                                aCompanyView.comTel = obj.comTel;
                                aCompanyView.companyTypeId = obj.comType.comTypeId;
                                aCompanyView.isActive = obj.isActive;
                                aCompanyView.updateBy = name;
                                aCompanyView.updateDate = DateTime.Now;
                                cRepo.SaveChanges();
                            }
                        }
                        result.Result = true;
                        transaction.Commit();
                    }
                }
                catch (Exception ex)
                {

                    // Any failure in the check or the saves rolls back everything this call did,
                    // including the insurer deletes. The exception message is returned to the
                    // caller rather than rethrown.
                    result.Result = false;
                    result.Message = ex.Message;
                    transaction.Rollback();
                    logger.Error(string.Format("Method = {0},User = {1}", "saveCompany", name), ex);
                }

            }
            return result;
        }

        public List<CompanyType> getCompanyType(int comTypeId = 0)
        {
            Repository<CompanyType> rRepo = new Repository<CompanyType>(_context);
            List<CompanyType> lReturn = new List<CompanyType>();

			
            // Zero returns all active types. Any other id returns that type only if it is active,
            // so the list can be empty.
            if (comTypeId != 0)
            {
                lReturn = rRepo.GetQuery().Where(t => t.comTypeId == comTypeId && t.isActive == true).ToList();
            } else
            {
                lReturn = rRepo.GetQuery().Where(t => t.isActive == true).ToList();
            }

            return lReturn;
        }

        public void removeSubscribeInsurer(SubscribeInsurer obj)
        {

            Repository<SubscribeInsurer> iRepo = new Repository<SubscribeInsurer>(_context);
            // Saves immediately. When called from saveCompany, this runs inside that method's open
            // transaction.
            iRepo.Remove(obj);
            iRepo.SaveChanges();
        }

    }
}
