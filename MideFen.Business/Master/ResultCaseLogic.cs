/*
 * Serves result case master data from ApplicationCache rather than from the context held by the
 * class. Callers can get the active list in display order, a single active case by exact name, or
 * a list of lightweight SyncResultCase records for clients that track their last sync time.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public class ResultCaseLogic
    {
        #region "Properties"

        private MyContext _context = null;

        #endregion

        #region "Constructor"

        public ResultCaseLogic()
        {
            _context = new MyContext();
        }
        public ResultCaseLogic(MyContext context)
        {
            _context = context;
        }

        #endregion

        #region "Methods"

        public List<ResultCase> GetResultCases()
        {
            var resultCases = ApplicationCache.GetMaster<ResultCase>();
            // Higher Sort values come first, and ties are ordered by name.
            var list = resultCases.Where(t => t.isActive).OrderByDescending(o=>o.Sort).ThenBy(o=>o.ResultCaseName);
            return list.ToList();
        }
        public ResultCase GetResultCaseByName(string name)
        {
            var resultCases = ApplicationCache.GetMaster<ResultCase>();
            // Returns null when no active case has exactly this name.
            return resultCases.Where(t => t.isActive && t.ResultCaseName == name).FirstOrDefault();
        }
        public List<SyncResultCase> GetResultCases(System.DateTime? lastSyncedDateTime)
        {
            var resultCases = ApplicationCache.GetMaster<ResultCase>();
            // A first sync gets only active cases in no set order. Later syncs get every case
            // whose update time, or create time when never updated, is after the given time,
            // inactive ones included. These come oldest change first and carry isActive, so
            // deactivations also reach the client.
            if (!lastSyncedDateTime.HasValue)
                return resultCases.Where(t => t.isActive).Select(t => new SyncResultCase { ResultCaseId = t.ResultCaseId, ResultCaseName = t.ResultCaseName, Sort = t.Sort, isActive = t.isActive }).ToList();
            else
                return resultCases.Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value).OrderBy(x => x.updateDate ?? x.createDate).Select(t => new SyncResultCase { ResultCaseId = t.ResultCaseId, ResultCaseName = t.ResultCaseName, Sort = t.Sort, isActive = t.isActive }).ToList();
        }

        #endregion
    }
}
