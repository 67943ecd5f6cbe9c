/*
 * Reads and saves roles together with their per-permission add, delete, edit and view flags. Reads
 * filter the Role table by an optional id and active state. Saving either inserts a new role with
 * its permissions or merges the incoming role into the stored one. It stamps the acting user's
 * first and last name and the current time on the rows it touches, and it reports success, or the
 * exception message, through a BaseResult instead of throwing.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace MideFen.Business.Master
{
    public class RoleLogic
    {
        #region "Properties"

        /// <summary>
        /// Either created per instance or shared with the caller; every repository in this class is
        /// built over it.
        /// </summary>
        private MyContext _context = null;
        private static readonly ILog logger = LogManager.GetLogger(typeof(RoleLogic));

        #endregion

        #region "Constructor"

        public RoleLogic()
        {
            _context = new MyContext();
        }
        public RoleLogic(MyContext context)
        {
            _context = context;
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Zero for roleId and null for isActive each mean no filter, so getRole() returns every
        /// role.
        /// </summary>
        public List<Role> getRole(int roleId = 0, bool? isActive = null)
        {
            Repository<Role> roleRepository = new Repository<Role>(_context);
            IQueryable<Role> query = roleRepository.GetQuery();

            if (roleId != 0)
            {
                query = query.Where(t => t.roleId == roleId);
            }

            if (isActive != null)
            {
                query = query.Where(t => t.isActive == isActive);
            }

            return query.ToList();

        }
        public BaseResult<bool> saveRole(Role obj, Authentication authen)
        {
            BaseResult<bool> ret = new BaseResult<bool>();

            // Without an authentication object, the audit fields get an empty string.
            string userName = authen != null ? authen.first_name + " " + authen.last_name : "";
            try
            {
                Repository<Role> repo = new Repository<Role>(_context);
                #region create
                // A roleId of zero or less marks a new role; the permissions attached to it get
                // the same create and update stamps before the role is added.
                if (obj.roleId <= 0)
                {
                    obj.createBy = userName;
                    obj.createDate = System.DateTime.Now;

                    obj.updateBy = userName;
                    obj.updateDate = System.DateTime.Now;

                    // A null RolePermissions collection throws here, which the catch turns into a
                    // false result.
                    foreach (RolePermission r in obj.RolePermissions)
                    {

                        r.createBy = userName;
                        r.createDate = System.DateTime.Now;

                        r.updateDate = System.DateTime.Now;
                        r.updateBy = userName;
                    }

                    repo.Add(obj);
                    repo.SaveChanges();
                #endregion create
                }
                else
                {
                    #region update

                    Role role = repo.Find(t => t.roleId == obj.roleId).FirstOrDefault();
                    // When no stored role has this id, nothing is saved, yet the result is still
                    // true.
                    if (role != null)
                    {
                        role.roleName = obj.roleName;
                        role.isActive = obj.isActive;
                        role.updateBy = userName;
                        role.updateDate = System.DateTime.Now;
                        role.IsApprove = obj.IsApprove;
                        role.IsSurveyor = obj.IsSurveyor;

                        role.IsKeyData = obj.IsKeyData;
                        role.DefaultUrl = obj.DefaultUrl;
                        foreach (RolePermission roleperm in role.RolePermissions)
                        {
                            // Each stored permission takes the flags of the incoming entry with
                            // the same permissionId. SingleOrDefault throws if the incoming list
                            // repeats that id, which ends in a false result. Stored permissions
                            // absent from the input are left unchanged, not removed.
                            RolePermission objRoleperm = obj.RolePermissions.SingleOrDefault(t => t.permissionId == roleperm.permissionId);
                            if (objRoleperm != null)
                            {
                                roleperm.userAdd = objRoleperm.userAdd;
                                roleperm.userDelete = objRoleperm.userDelete;
                                roleperm.userEdit = objRoleperm.userEdit;
                                roleperm.userView = objRoleperm.userView;

                                roleperm.updateDate = System.DateTime.Now;
                                roleperm.updateBy = userName;
                            }
                        }

                        // These ids are collected after the loop above, so permissions just
                        // updated are not added again. Only incoming ids not yet stored become new
                        // rows, and those get create stamps only.
                        List<int> listPermissionId = role.RolePermissions.Select(t => t.permissionId).ToList();
                        var rolePM = obj.RolePermissions.Where(t => !listPermissionId.Contains(t.permissionId));
                        foreach (RolePermission roleperm in rolePM)
                        {
                            role.RolePermissions.Add(new RolePermission
                            {
                                permissionId = roleperm.permissionId,
                                roleId = obj.roleId,
                                userAdd = roleperm.userAdd,
                                userDelete = roleperm.userDelete,
                                userView = roleperm.userView,
                                userEdit = roleperm.userEdit,
                                createBy = userName,
                                createDate = System.DateTime.Now
                            });
                        }
                        repo.SaveChanges();
                    }
                    #endregion update
                }
                ret.Result = true;
            }
            catch (Exception ex)
            {
                ret.Result = false;
                ret.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "saveRole", userName), ex);
            }
            return ret;
        }
        #endregion
    }
}
