namespace MideFen.DataAccess
{
    /// <summary>
    /// Role ids compared with Role.roleId. ADMIN and SUPERADMIN are the same role 1, the one that
    /// sees every company; 100 is the insurer office role that is not limited to its departments.
    /// </summary>
    public class RoleConstant
    {
        public enum ROLE
        {
            ADMIN = 1,
            SUPERADMIN = 1,
            OFFICEINSURER = 100
        }
    }
}
