using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace MideFen.Business.Utility
{
    /// <summary>
    /// Running-type ids of the Running table, passed to GenerateID.GetNewID.
    /// </summary>
    public static class Running_Type
    {
        public const int TASK = 7;
    }

    /// <summary>
    /// Hands out running numbers from the Running table. Each call advances the row's RunningNo
    /// and saves it on the shared context. Running_format is a composite format: {0} prefix,
    /// {1} company code (the insurer id for claim numbers), {2} task type id, {3} today's date
    /// (e.g. {3:yy}), {4} the number padded to LengthNumber digits. An empty format gives
    /// prefix + number. With isYear the number starts again from 1 each year.
    /// </summary>
    public class GenerateID
    {
        private MyContext _context = null;

        public GenerateID(MyContext context)
        {
            _context = context;
        }

        public string GetNewID(int runningType, string comCode = "", string taskTypeId = "")
        {
            return next(r => r.Running_type == runningType, "", comCode, taskTypeId);
        }

        /// <summary>
        /// Claim numbers run per insurer: the insurer's RunningId picks its Running row; without
        /// one the first row of the type is used. A non-empty prefix replaces the row's Prefix.
        /// </summary>
        public string GetClaimNo(int runningType, string insurerId, string prefix)
        {
            int? runningId = new Repository<Insurer>(_context).Find(t => t.InsID == insurerId).Select(t => t.RunningId).FirstOrDefault();
            return next(r => r.Running_type == runningType && (runningId == null || r.ID == runningId), prefix, insurerId, "");
        }

        private string next(Expression<Func<Running, bool>> predicate, string prefix, string code, string taskTypeId)
        {
            var repo = new Repository<Running>(_context);
            // First throws when no active row is set up for the type.
            Running running = repo.Find(predicate).Where(r => r.isActive).OrderBy(r => r.ID).First();
            DateTime now = DateTime.Now;
            if (running.isYear && running.Year != now.Year)
            {
                running.RunningNo = 0;
                running.Year = now.Year;
            }
            running.RunningNo++;
            running.updateDate = now;
            repo.SaveChanges();

            string format = string.IsNullOrEmpty(running.Running_format) ? "{0}{4}" : running.Running_format;
            return string.Format(CultureInfo.InvariantCulture, format, string.IsNullOrEmpty(prefix) ? running.Prefix : prefix,
                code, taskTypeId, now, running.RunningNo.ToString().PadLeft(running.LengthNumber, '0'));
        }
    }
}
