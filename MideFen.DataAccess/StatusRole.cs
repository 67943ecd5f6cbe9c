namespace MideFen.DataAccess
{
    /// <summary>
    /// Role ids compared with AccountProfile.role_id.
    /// </summary>
    public enum StatusRole
    {
        INSPECTION = 111
    }
}
