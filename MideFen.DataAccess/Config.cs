namespace MideFen.DataAccess
{
    public class Config
    {
        /// <summary>
        /// Task process ids; a job assigned to a surveyor stays in 1001 until accepted.
        /// </summary>
        public enum TASKSTATUS
        {
            ASSIGN_JOB_ = 1001
        }
    }
}
