/*
 * Collects pending notifications for one task owner and flags each reported task so that later
 * calls skip it. Notify makes two passes over the same context. The first pass reports flagged,
 * not-yet-notified tasks except open tasks scheduled a day or more ahead. The second pass reports
 * open tasks due exactly one day out. A single SaveChanges at the end stores the isNotify flags
 * set in both passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.DataAccess.Object;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess;
using MideFen.Business.Master;

namespace MideFen.Business
{
    public class NotificationLogic
    {
        private Guid Acc_ID;
        private MyContext _context = null;
        public NotificationLogic(Guid accID)
        {
            Acc_ID = accID;
            _context = new MyContext();
        }

        /// <summary>
        /// Returns an empty list when the owner has no pending task.
        /// </summary>
        public List<NotifyObject> Notify()
        {
            Repository<Task> repoTask = new Repository<Task>(_context);
            var dataObj = repoTask.GetQuery().Where(t => t.taskOwnerId == Acc_ID && (t.notifyStatus.HasValue && t.notifyStatus != Notify_Action.None) && (!t.isNotify.HasValue || !t.isNotify.Value));
            List<Task> lstResult = dataObj.ToList();
            // Midnight today, so each day difference is counted from the start of today rather
            // than from the current time.
            DateTime dtNow = DateTime.Now.Date;
            List<NotifyObject> notifyLst = new List<NotifyObject>();

            if (lstResult.Count > 0)
            {
                foreach (Task t in lstResult)
                {
                    DateTime dt = t.scheduleDate.HasValue ? t.scheduleDate.Value : dtNow;
                    // Process 1001 tasks scheduled a day or more after today are held here; the
                    // second pass notifies them the day before. The cast truncates toward zero, so
                    // a task scheduled tomorrow at 15:00 gives 1.625 days, which becomes 1. A
                    // missing scheduleDate gives 0, so that task is never held here.
                    if ((int)(dt - dtNow).TotalDays >= 1 && t.taskProcessId == TaskLogic.StatusOpenTask)
                    {
                    }
                    else
                    {
                        NotifyObject obj = new NotifyObject();
                        // When CarInfo is null, the title is a single space.
                        obj.title = (t.CarInfo == null ? "" : t.CarInfo.carRegis) + " " + (t.CarInfo == null || t.CarInfo.carRegisProvinceCode == null ? "" : t.CarInfo.carRegisProvince.provinceName);
                        obj.taskID = t.taskId;
                        obj.notifyType = t.notifyStatus;
                        // This only changes the entity in memory; the change is stored by the
                        // SaveChanges at the end.
                        t.isNotify = true;
                        notifyLst.Add(obj);
                    }
                }
            }

            var openTaskQuery = repoTask.GetQuery().Where(t => t.taskOwnerId == Acc_ID && t.taskProcessId == TaskLogic.StatusOpenTask && (!t.isNotify.HasValue || !t.isNotify.Value)
                            && (t.notifyStatus != null && t.notifyStatus != Notify_Action.None));
            List<Task> openTasks = openTaskQuery.ToList();
            if (openTasks.Count > 0)
            {
                foreach (Task t in openTasks)
                {
                    DateTime dt = t.scheduleDate.HasValue ? t.scheduleDate.Value : dtNow;
                    // Open tasks reported by the first pass are under one day out, so this test
                    // cannot report them twice. A task 2.5 days out gives 2 and waits for a later
                    // call.
                    if ((int)(dt - dtNow).TotalDays == 1)
                    {
                        NotifyObject obj = new NotifyObject();
                        obj.title = (t.CarInfo == null ? "" : t.CarInfo.carRegis) + " " + (t.CarInfo == null || t.CarInfo.carRegisProvinceCode == null ? "" : t.CarInfo.carRegisProvince.provinceName);
                        obj.taskID = t.taskId;
                        obj.notifyType = t.notifyStatus;
                        t.isNotify = true;
                        notifyLst.Add(obj);
                    }
                }
            }

            // If saving fails, the exception propagates and no list is returned.
            repoTask.SaveChanges();
            return notifyLst;
        }

    }
}
