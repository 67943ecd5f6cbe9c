/*
 * Records task process logs and tracking points, and looks up task process rows, with every
 * repository built over the one MyContext the instance holds. The two write methods return a
 * BaseResult<bool> with a status code and message instead of throwing, while the read methods
 * return entities directly. Because all repositories share that context, SaveChanges in any method
 * also commits other changes already pending on it.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business
{
    public class TaskProcessLogic
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(
            typeof(TaskProcessLogic));
        /// <summary>
        /// Set by a constructor and shared by every repository the methods create; it is not
        /// disposed here.
        /// </summary>
        MyContext _context = null;

        public TaskProcessLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Lets callers pass one context to several logic classes so their changes are tracked and
        /// saved together.
        /// </summary>
        public TaskProcessLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Saves the log unless it repeats the task's most recent status, returning Result false
        /// with StatusCode 400 for a repeat.
        /// </summary>
        public BaseResult<bool> CreateTaskProcessLog(TaskProcessLog taskProcess)
        {
            BaseResult<bool> result = new BaseResult<bool>();

            try
            {
                // Entries with these two ids are left out of the duplicate check, so the latest
                // entry compared can never carry either id and a new 1020 or 1021 entry is always
                // saved.
                int taskProcessIdCallCustomer = 1020;
                int taskProcessIdCallCenter = 1021;

                Repository<TaskProcessLog> taskProcessLogRepo = new Repository<TaskProcessLog>(_context);
                TaskProcessLog LastTaskProcess = taskProcessLogRepo.GetQuery().Where(t => t.taskId == taskProcess.taskId && t.taskProcessId != taskProcessIdCallCustomer && t.taskProcessId != taskProcessIdCallCenter).OrderByDescending(t => t.createDate).FirstOrDefault();
                // Only the newest qualifying entry counts: if the task's latest entry has id 5, a
                // new entry with id 5 is rejected while one with id 6 is saved; a task with no
                // earlier entries always passes.
                if (LastTaskProcess == null || LastTaskProcess.taskProcessId != taskProcess.taskProcessId)
                {

                    // The duplicate query above already ran with the caller's taskId; the blanking
                    // only affects the stored row.
                    if (taskProcessIdCallCenter == taskProcess.taskProcessId)
                    {
                        taskProcess.taskId = ""; // เพื่อกันการ Error ตอน Insert และ ไม่ต้องการเก็บ TaskID สำหรับ TaskProcessID=1021;
                    }

                    taskProcessLogRepo.Add(taskProcess);
                    taskProcessLogRepo.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.Result = false;
                    result.StatusCode = "400";
                    result.Message = "ข้อมูลซ้ำกรุณากรอกข้อมูลใหม่อีกครั้ง";
                }

            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                // Writes one log line per invalid entity and one per failing property before the
                // summary line; StatusCode is left unset in this branch.
                foreach (var entityValidationErrors in ex.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                           entityValidationErrors.Entry.Entity.GetType().Name, entityValidationErrors.Entry.State));

                    foreach (var validationError in entityValidationErrors.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            validationError.PropertyName, validationError.ErrorMessage));
                    }
                }

                result.Result = false;
                result.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "CreateTaskProcessLog", "API"), ex);
            }
            catch (Exception ex)
            {
                // This branch does not log; the raw exception text goes to SystemErrorMessage
                // while Message holds a fixed text for display.
                result.Result = false;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        public BaseResult<bool> CreateTrackingPoint(TrackingPoint trackingPoint)
        {
            BaseResult<bool> result = new BaseResult<bool>();

            try
            {
                Repository<TrackingPoint> trackingPointRepo = new Repository<TrackingPoint>(_context);

                // Any CreateDate supplied by the caller is replaced with the server's local time.
                trackingPoint.CreateDate = DateTime.Now;
                trackingPointRepo.Add(trackingPoint);
                trackingPointRepo.SaveChanges();


                result.Result = true;
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                result.Result = false;
                result.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "CreateTrackingPoint", "API"), ex);
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;

        }

        /// <summary>
        /// Returns the account's point with the highest TrackingId, or an empty new TrackingPoint,
        /// never null, when the account has none.
        /// </summary>
        public TrackingPoint GetTrackingPoint(Guid acc_id)
        {
            Repository<TrackingPoint> trackingPointRepo = new Repository<TrackingPoint>(_context);
            IQueryable<TrackingPoint> listTrack = trackingPointRepo.Find(t => t.AccId == acc_id);

            var result = new TrackingPoint();

            if (listTrack.Count() > 0)
            {
                // For an account with ids 3, 7 and 9, the maximum 9 is read and that row is
                // fetched again by id.
                int lastTracking = listTrack.Max(t => t.TrackingId);
                result = trackingPointRepo.Find(t => t.TrackingId == lastTracking).FirstOrDefault();
            }


            return result;
        }

        public List<Task> GetLocationAccident()
        {
            Repository<Task> reTask = new Repository<Task>(_context);
            // Only today's tasks by server local date, of type FRS, that have a scheduled
            // latitude; today is the range from midnight to midnight, as LINQ to Entities can't
            // translate DateTime.Date.
            DateTime today = DateTime.Now.Date, tomorrow = today.AddDays(1);
            return reTask.GetQuery().Where(t => t.scheduleDate >= today && t.scheduleDate < tomorrow && t.taskTypeId == "FRS" && t.scheduleLatitude != null).ToList();
        }

        public TaskProcess GetTaskProcessById(int taskProcessId)
        {
            Repository<TaskProcess> taskProcessRepo = new Repository<TaskProcess>(_context);
            // SingleOrDefault yields null when no row matches and throws if more than one does.
            return taskProcessRepo.GetQuery().Where(t => t.taskProcessId == taskProcessId).SingleOrDefault();
        }

        public TaskProcess GetTaskProcessByBribeFenStatusId(int bribeFenStatusId)
        {
            Repository<TaskProcess> taskProcessRepo = new Repository<TaskProcess>(_context);
            return taskProcessRepo.GetQuery().Where(t => t.bribeFenStatusId == bribeFenStatusId).SingleOrDefault();
        }

        /// <summary>
        /// Returns an empty TaskProcess when the id is above 6 or no row matches; for example, id 7
        /// gives an empty object even if a row exists.
        /// </summary>
        public TaskProcess GetTaskProcessBytsoftStatusId(int bribefenStatId)
        {
            Repository<TaskProcess> taskProcessRepo = new Repository<TaskProcess>(_context);
            var retrunTaskProcess = new TaskProcess();

            // Counting first means SingleOrDefault only runs when at least one row matches.
            var matchCount = taskProcessRepo.GetQuery().Where(t => t.bribeFenStatusId == bribefenStatId).Count();

            if (bribefenStatId <= 6)
            {
                if (matchCount > 0)
                {
                    retrunTaskProcess = taskProcessRepo.GetQuery().Where(t => t.bribeFenStatusId == bribefenStatId).SingleOrDefault();
                }
            }
            return retrunTaskProcess;
        }
    }
}
