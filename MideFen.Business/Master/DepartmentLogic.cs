/*
 * Reads and saves Department rows through a generic Repository bound to one shared MyContext. The
 * list queries filter by company, id, active and outsource flags, and the plain variants hide rows
 * whose isUseForConsumer is true. The consumer lookup turns a department's SubScribePrefixCode
 * list into other departments of the same company. Saving runs inside a database transaction: a
 * new department is name-checked and given a generated id, while an existing one is copied field
 * by field and has its insurer sub-department links synced to the incoming set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Business.Master;
using MideFen.Business.Utility;
using MideFen.DataAccess.Object;
using MideFen.Library;
using log4net;

namespace MideFen.Business.Master
{
    public class DepartmentLogic
    {

        /// <summary>
        /// Every repository and helper created in this class, including CompanyLogic and GenerateID
        /// in saveDepartment, is built on this one context, so their changes are saved together and
        /// share the same transaction.
        /// </summary>
        private MyContext _context = null;

        public DepartmentLogic()
        {
            _context = new MyContext();
        }
        /// <summary>
        /// Passing an existing context lets this class work inside the caller's context and its
        /// changes rather than opening its own.
        /// </summary>
        public DepartmentLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Filters combine with AND, and each null or empty argument skips its filter, so passing
        /// only nulls returns every non-consumer department across all companies; the query runs
        /// once at ToList.
        /// </summary>
        public List<Department> getDepartmentList(Guid? comId, string deptId = null, bool? isActive = null, bool? isOutsource = null)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            // Keeps rows whose consumer flag is null or false; only rows explicitly marked true
            // are excluded.
            var dep = rep.GetQuery().Where(t=> !t.isUseForConsumer.HasValue || (t.isUseForConsumer.HasValue && !t.isUseForConsumer.Value));
            if(comId != null){
                dep = dep.Where(t => t.company.comId == comId);
            }
            if(!string.IsNullOrEmpty(deptId)){
                dep = dep.Where(t => t.deptId == deptId);
            }
            if (isActive != null){
                dep = dep.Where(t => t.isActive == isActive);
            }
            if (isOutsource != null)
            {
                dep = dep.Where(t => t.isOutSource == isOutsource);
            }
            return dep.ToList();
        }

        /// <summary>
        /// isActive defaults to true, so callers get only active super bike departments unless they
        /// pass null for all or false for inactive ones.
        /// </summary>
        public List<Department> getSuperBikeDepartmentList(Guid? comId, bool? isActive = true)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            var dep = rep.GetQuery().Where(t => !t.isUseForConsumer.HasValue || (t.isUseForConsumer.HasValue && !t.isUseForConsumer.Value));
            dep = dep.Where(t => t.isUseForSuperBike == true);
            if (comId != null)
            {
                dep = dep.Where(t => t.company.comId == comId);
            }
            if (isActive != null)
            {
                dep = dep.Where(t => t.isActive == isActive);
            }
            return dep.ToList();
        }

        /// <summary>
        /// Same filters as getDepartmentList but without the consumer-flag exclusion, so consumer
        /// departments are included.
        /// </summary>
        public List<Department> getDepartmentListAll(Guid? comId, string deptId = null, bool? isActive = null, bool? isOutsource = null)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            var dep = rep.GetQuery();
            if (comId != null)
            {
                dep = dep.Where(t => t.company.comId == comId);
            }
            if (!string.IsNullOrEmpty(deptId))
            {
                dep = dep.Where(t => t.deptId == deptId);
            }
            if (isActive != null)
            {
                dep = dep.Where(t => t.isActive == isActive);
            }
            if (isOutsource != null)
            {
                dep = dep.Where(t => t.isOutSource == isOutsource);
            }
            return dep.ToList();
        }

        public List<Department> GetDepartmentListByComIds(Guid[] comId, bool? isActive = null)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            var dep = rep.GetQuery();
            // An empty array means no company filter rather than no results; a null array throws
            // here because Length is read directly.
            if (comId.Length > 0)
            {
                dep = dep.Where(t => comId.Contains(t.company.comId));
            }
            if (isActive != null)
            {
                dep = dep.Where(t => t.isActive == isActive);
            }
            return dep.ToList();
        }

        public Department GetDepartmentByCompIdAndPrefixCode(string compId, string prefixCode)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            // Guid.Parse throws for a null or non-GUID string before any query is built.
            var guidCompId = Guid.Parse(compId);

            var dep = rep.GetQuery();
            dep = dep.Where(t => t.company.comId == guidCompId && t.PrefixCode == prefixCode);

            // If several departments share the prefix code in one company, whichever row the query
            // returns first is used, since no ordering is applied.
            return dep.FirstOrDefault();
        }
        
        public List<Department> getDepartments(){
            Repository<Department> rep = new Repository<Department>(_context);
            var dep = rep.GetQuery();
            return dep.ToList();
        }

        public Department getDepartment(string deptId)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            // Returns null when no row matches and throws if more than one department has the same
            // id.
            return rep.GetQuery().Where(t => t.deptId == deptId).SingleOrDefault();
        }

        public Department GetDepartmentByDeptIdIsActive(string deptId)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            // An inactive department is treated as not found and yields null.
            return rep.GetQuery().Where(t => t.deptId == deptId && t.isActive).SingleOrDefault();
        }

        public Department GetDepartmentByName(string deptName,Guid comId)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            // Case-insensitive match within one company, so "Sales" matches "SALES";
            // saveDepartment relies on this to reject duplicate names.
            return rep.GetQuery().Where(t => t.deptName.ToLower() == deptName.ToLower() && t.company.comId == comId).FirstOrDefault();
        }

        public List<Department> GetDepartmentForConsumerByDeptId(string deptId)
        {
            Repository<Department> rep = new Repository<Department>(_context);
            // The starting department must itself be active and marked for consumers, otherwise an
            // empty list is returned.
            var dataDepartment = rep.GetQuery().Where(t => t.deptId == deptId && t.isActive &&
                    (t.isUseForConsumer.HasValue && t.isUseForConsumer.Value)).FirstOrDefault();
            if (dataDepartment == null)
                return new List<Department>();

            var subDpCode = dataDepartment.SubScribePrefixCode;
            // The subscribe field is a comma-separated list, so "101,102" becomes two codes;
            // entries are not trimmed, so "101, 102" yields " 102", which matches no prefix code.
            var prefixCodes = !string.IsNullOrEmpty(subDpCode) ? subDpCode.Split(',') : new string[] { };

            //Get All Available Departments
            List<Department> data = new List<Department>();
            //Add 999 for First Load
            if (dataDepartment.PrefixCode == "999")
                data.Add(dataDepartment);

            // Picks active consumer departments in the same company whose PrefixCode is in the
            // list; the starting department is included here only if its own code is listed.
            var dataMore = rep.GetQuery().Where(t => prefixCodes.Contains(t.PrefixCode) &&
                    t.company.comId == dataDepartment.company.comId && t.isActive &&
                    (t.isUseForConsumer.HasValue && t.isUseForConsumer.Value)).ToList();

            if (dataMore != null)
                foreach (var item in dataMore)
                    data.Add(item);

            // Order is the starting department first when its code is 999, then the matches in
            // query order.
            return data;
        }

        #region Add/Edit Department 
        /// <summary>
        /// Reports failure through the result rather than by throwing: Result is false with a
        /// Message on a duplicate name or on any caught exception. Only a null obj throws, before
        /// the transaction starts, and obj.company must be set because its comId is read.
        /// </summary>
        public BaseResult<bool> saveDepartment(Department obj, Authentication authen)
        {
            if (obj == null)
                throw new Exception("Department not found");

            var result = new BaseResult<bool>();

            // Without authentication the editor is recorded as an empty string.
            string editBy = authen != null ? authen.first_name + " " + authen.last_name : "";
            // The insert or update, including each insurer link removal that calls SaveChanges on
            // its own, all fall under this transaction, so a failure rolls all of them back.
            using (var tran = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<Department> rep = new Repository<Department>(_context);
                    GenerateID genId = new GenerateID(_context);

                    var companyLogic = new CompanyLogic(_context);

                    // SingleOrDefault throws if more than one company row comes back; that
                    // exception is caught below and reported.
                    var sCompany = companyLogic.getCompany(obj.company.comId, true).SingleOrDefault();
                    // An empty deptId means insert; otherwise the department is looked up and
                    // updated by id.
                    if (string.IsNullOrEmpty(obj.deptId))
                    {
                        var department = GetDepartmentByName(obj.deptName,obj.company.comId);
                        if (department != null)
                        {
                            result.Result = false;
                            result.Message = "This department have been created";
                            // Returning here disposes the transaction without a commit; nothing
                            // has been written yet.
                            return result;
                        }

                        // The id is generated from the company's com_code, so a company that was
                        // not found throws here and is reported through the catch.
                        obj.deptId = genId.GetNewID(10, sCompany.com_code, "");
                        obj.company = sCompany;
                        obj.createBy = editBy;
                        obj.createDate = DateTime.Now;
                        obj.updateBy = editBy;
                        obj.updateDate = DateTime.Now;                        
                        // New departments start outside the super bike list, and the update branch
                        // leaves this flag unchanged.
                        obj.isUseForSuperBike = false;
                        rep.Add(obj);
                        rep.SaveChanges();
                    }
                    else
                    {
                        // If no department has this id, nothing changes, yet the transaction still
                        // commits and Result is true.
                        var dep = rep.Find(x => x.deptId == obj.deptId).FirstOrDefault();
                        if (dep != null)
                        {
                            dep.deptName = obj.deptName;
                            dep.company = sCompany;
                            dep.isActive = obj.isActive  ;
                            dep.isOutSource = obj.isOutSource;
                            dep.updateDate = DateTime.Now;
                            dep.updateBy = editBy;
                            dep.isUseForConsumer = obj.isUseForConsumer;
                            dep.PrefixCode = obj.PrefixCode;
                            dep.SubScribePrefixCode = obj.SubScribePrefixCode;
                            dep.Email = obj.Email;
                            //Insurer
                            foreach (var item in obj.InsurerSubDepartments)
                            {
                                // Links each incoming insurer department that is not yet linked; a
                                // duplicate in the incoming list is added once, because the count
                                // already sees the link added for its first occurrence.
                                if (dep.InsurerSubDepartments.Count(t=>t.InsurerDepartmentId == item.InsurerDepartmentId) == 0)
                                {
                                    dep.InsurerSubDepartments.Add(new InsurerSubDepartment
                                    {
                                        InsurerDepartmentId = item.InsurerDepartmentId,
                                        DepId = dep.deptId,
                                        CreateDate = DateTime.Now,
                                        CreateBy = editBy,
                                        UpdateDate = DateTime.Now,
                                        UpdateBy = editBy
                                    });
                                }
                            }

                            // The links are copied to a list first so the loop does not walk the
                            // collection that the removals may change.
                            var listInsurer = dep.InsurerSubDepartments.ToList();
                            foreach (var item in listInsurer)
                            {
                                if (obj.InsurerSubDepartments.Count(t => t.InsurerDepartmentId == item.InsurerDepartmentId) == 0)
                                {
                                    // Each removal is saved at once through the shared context, so
                                    // it stays inside the open transaction.
                                    DeleteInsurerSubDepartment(item);
                                }
                            }
                            //End
                            rep.SaveChanges();
                        }
                    }
                    // Commit is reached only after SaveChanges succeeded in whichever branch ran.
                    tran.Commit();

                    result.Result = true;
                }
                catch (Exception ex)
                {
                    result.Result = false;
                    result.Message = ex.Message;
                    // Rollback undoes everything written in this call, and the error is logged
                    // with the editor's name.
                    tran.Rollback();
                    logger.Error(String.Format("Method = {0},User = {1}", "saveDepartment", editBy), ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Called on its own, the removal is saved immediately with no explicit transaction around
        /// it.
        /// </summary>
        public void DeleteInsurerSubDepartment(InsurerSubDepartment obj)
        {
            Repository<InsurerSubDepartment> rep = new Repository<InsurerSubDepartment>(_context);
            rep.Remove(obj);
            rep.SaveChanges();
        }
        #endregion Add/Edit Department 

        /// <summary>
        /// The logger is registered under CompanyLogic's type, so entries from this class appear
        /// under that logger name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(CompanyLogic));
    }
}
