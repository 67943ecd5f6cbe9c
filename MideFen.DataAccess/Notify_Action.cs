namespace MideFen.DataAccess
{
    /// <summary>
    /// Values of Task.notifyStatus; 0 means no pending notification.
    /// </summary>
    public static class Notify_Action
    {
        public const int None = 0;
    }
}
