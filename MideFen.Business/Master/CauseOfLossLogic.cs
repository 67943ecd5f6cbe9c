/*
 * Reads and writes cause-of-loss rows through a Repository over the instance's MyContext, so these
 * calls go to the database rather than to the cache. saveCauseOfLoss inserts when the object has
 * no causeId and otherwise updates the matching row, stamping the user's name and the current
 * time. Those stamps drive the incremental branch of GetCauseOfLosses, which sends rows changed
 * after the client's last sync. Failures while saving are caught, logged and returned in a
 * BaseResult instead of thrown.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Transactions;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public class CauseOfLossLogic
    {
        private MyContext _context = null;

        public CauseOfLossLogic()
        {
            _context = new MyContext();
        }

        public CauseOfLossLogic(MyContext context)
        {
            _context = context;
        }
        /// <summary>
        /// The default empty causeId returns every row, active or not. Any other value returns the
        /// rows with exactly that id, so an unknown id gives an empty list.
        /// </summary>
        public List<CauseOfLoss> getCauseOfLoss(string causeId = "")
        {
            Repository<CauseOfLoss> causeOfLossRepo = new Repository<CauseOfLoss>(_context);
            List<CauseOfLoss> ret = new List<CauseOfLoss>();
            if (causeId != "") { ret = (causeOfLossRepo.GetQuery().Where(t => t.causeId == causeId)).ToList(); }
            else { ret = (causeOfLossRepo.GetQuery()).ToList(); }
            return ret;
        }

        #region sync
        public List<SyncCauseOfLoss> GetCauseOfLosses(DateTime? lastSyncedDateTime)
        {
            Repository<CauseOfLoss> causeOfLossRepo = new Repository<CauseOfLoss>(_context);
            // A full sync sends only active rows. The incremental branch sends changed rows
            // whatever their isActive value, oldest change first, and only those changed strictly
            // after lastSyncedDateTime.
            if (!lastSyncedDateTime.HasValue)
            {
                return causeOfLossRepo.GetQuery().Where(t => t.isActive == true)
                       .Select(t => new SyncCauseOfLoss
                       {
                           CauseId = t.causeId,
                           CauseName = t.causeName,
                           CauseGroup = t.causeGroup,
                           Sort = t.sort,
                           isActive = t.isActive
                       })
                       .ToList();
            }
            else
            {
                return causeOfLossRepo
                      .GetQuery()
                      .Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value)
                      .OrderBy(x => x.updateDate ?? x.createDate)
                       .Select(t => new SyncCauseOfLoss
                       {
                           CauseId = t.causeId,
                           CauseName = t.causeName,
                           CauseGroup = t.causeGroup,
                           Sort = t.sort,
                           isActive = t.isActive
                       })
                      .ToList();
            }

        }


        #endregion
        public BaseResult<bool> saveCauseOfLoss(CauseOfLoss obj, Authentication authen)
        {
            BaseResult<bool> ret = new BaseResult<bool>();
            // The audit name is the first and last name joined by a space, or empty when no
            // authentication is passed.
            string username = authen != null ? authen.first_name + " " + authen.last_name : "";

            try
            {
                Repository<CauseOfLoss> causeOfLossRepo = new Repository<CauseOfLoss>(_context);
                GenerateID generateID = new GenerateID(_context);

                // A null or empty causeId means a new row. It gets a generated id and both create
                // and update stamps, so the next incremental sync also picks it up.
                if (obj.causeId == null || obj.causeId == "")
                {
                    obj.causeId = generateID.GetNewID(3, "", "");
                    obj.createBy = username;
                    obj.createDate = DateTime.Now;
                    obj.updateBy = username;
                    obj.updateDate = DateTime.Now;
                    causeOfLossRepo.Add(obj);
                    causeOfLossRepo.SaveChanges();
                }
                else
                {
                    // Only group, name, sort and isActive are copied from obj; the create stamps
                    // keep their stored values. If no row has this causeId, nothing is written and
                    // Result is still set to true.
                    CauseOfLoss updateCauseOfLoss = causeOfLossRepo.Find(t => t.causeId == obj.causeId).FirstOrDefault();
                    if (updateCauseOfLoss != null)
                    {
                        updateCauseOfLoss.causeGroup = obj.causeGroup;
                        updateCauseOfLoss.causeName = obj.causeName;
                        updateCauseOfLoss.sort = obj.sort;
                        updateCauseOfLoss.isActive = obj.isActive;
                        updateCauseOfLoss.updateBy = username;
                        updateCauseOfLoss.updateDate = DateTime.Now;
                        causeOfLossRepo.SaveChanges();
                    }
                }
                ret.Result = true;

            }
            catch (Exception ex)
            {
                // Any exception, including one from id generation or SaveChanges, is reported as
                // Result false with its message. It is also logged with the method name and the
                // user name.
                ret.Result = false;
                ret.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "saveCauseOfLoss", username), ex);
            }

            return ret;
        }
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(CauseOfLossLogic));
    }
}
