/*
 * Reads and saves Permission records through a generic Repository bound to one MyContext. Lookups
 * return either the permission with a given id or all of them. Saves insert when the id is zero or
 * negative and otherwise update the stored row, stamp the caller's name and the current time, and
 * report success or the exception message in a BaseResult instead of throwing.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    public class PermissionLogic
    {
        MyContext _context = null;
        public PermissionLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Every repository this class creates uses the supplied context, so callers can share one
        /// context across operations.
        /// </summary>
        public PermissionLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The default id of 0 means "no filter" and returns every permission; any other id returns
        /// only matching rows, or an empty list.
        /// </summary>
        public List<Permission> getPermission(int permissionId = 0)
        {
            var permissionRepo = new Repository<Permission>(_context);
            var retval = new List<Permission>();

            if (permissionId != 0)
            {
                retval = permissionRepo.GetQuery().Where(t => t.permissionId == permissionId).ToList();
            }
            else
            {
                retval = permissionRepo.GetQuery().ToList();
            }

            return retval;
        }

        public BaseResult<bool> savePermission(Permission obj, Authentication authen)
        {
            var retval = new BaseResult<bool>();
            // For example, first name "Ann" and last name "Lee" give "Ann Lee"; with no
            // authentication the audit fields get a blank name rather than failing.
            string per_name = authen != null ? authen.first_name + " " + authen.last_name : "";

            try
            {
                var permissionRepo = new Repository<Permission>(_context);

                if (obj.permissionId <= 0)
                {
                    obj.createBy = per_name;
                    obj.createDate = DateTime.Now;
                    obj.updateBy = per_name;
                    obj.updateDate = DateTime.Now;
                    permissionRepo.Add(obj);
                    permissionRepo.SaveChanges();
                }
                else
                {
                    // Only the name and active flag are copied, so the stored createBy and
                    // createDate keep their original values.
                    var per = permissionRepo.Find(t => t.permissionId == obj.permissionId).FirstOrDefault();
                    if (per != null)
                    {
                        per.permissionName = obj.permissionName;
                        per.isActive = obj.isActive;
                        per.updateBy = per_name;
                        per.updateDate = DateTime.Now;
                        permissionRepo.SaveChanges();
                    }
                }
                retval.Result = true;
            }
            catch (Exception ex)
            {
                retval.Result = false;
                retval.Message = ex.Message;
                // The exception is logged with the method and user, then swallowed, so callers
                // must check Result.
                logger.Error(String.Format("Method = {0},User = {1}", "savePermission", per_name), ex);
            }

            return retval;
        }

        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(RoleLogic));
    }
}
