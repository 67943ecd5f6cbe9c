/*
 * Stores and queries SurveyorQRCodeTaskLog rows through a shared MyContext. It offers a lookup by
 * Guid id, a duplicate check on TaskGenerateCode and an insert inside a transaction. A failed save
 * puts its message in the result and is logged, not thrown.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using log4net;
using System;
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace MideFen.Business.Master
{
    public class SurveyorQRCodeTaskLogLogic
    {
        private MyContext _context = null;
        public SurveyorQRCodeTaskLogLogic() 
        {
            _context = new MyContext();
        }

        public SurveyorQRCodeTaskLogLogic(MyContext context)
        {
            _context = context;
        }

        public SurveyorQRCodeTaskLog GetSurveyorQRCodeTaskLogById(string id)
        {
            Repository<SurveyorQRCodeTaskLog> repository = new Repository<SurveyorQRCodeTaskLog>(_context);
            // id must be a Guid string. A null or malformed value makes the Guid constructor throw
            // before any query runs.
            return repository.GetQuery().Where(t => t.Id.Equals(new Guid(id))).SingleOrDefault();
        }

        public bool IsDuplicateTaskGenerateCode(string taskGenerateCode)
        {
            bool isDuplicate = false;
            Repository<SurveyorQRCodeTaskLog> repository = new Repository<SurveyorQRCodeTaskLog>(_context);
            // Counts across all rows, with no active or date filter, so any match counts as a
            // duplicate.
            int count = repository.GetQuery().Where(t => t.TaskGenerateCode == taskGenerateCode).Count();
            if (count > 0) 
            {
                isDuplicate = true;
            }
               
            return isDuplicate;
            
        }

        /// <summary>
        /// Result is true only when the insert commits. On failure it stays false and Message holds
        /// the exception text.
        /// </summary>
        public BaseResult<bool> SaveSurveyorQRCodeTaskLog(SurveyorQRCodeTaskLog obj)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            
            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<SurveyorQRCodeTaskLog> repos = new Repository<SurveyorQRCodeTaskLog>(_context);
                    obj.CreateDate = DateTime.Now;
                    // Every row saved here is stamped as created by "system" at the current time,
                    // which overwrites those fields on obj.
                    obj.CreateBy = "system";
                    repos.Add(obj);
                    repos.SaveChanges();

                    result.Result = true;

                    dbContextTransaction.Commit();
                }
                catch (Exception ex)
                {
                    result.Message = ex.Message;
                    // Rollback undoes the insert, and the exception is then logged instead of
                    // rethrown.
                    dbContextTransaction.Rollback();
                    logger.Error(string.Format("Method = {0}", System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                }
            }
            return result;
        }
        private static readonly ILog logger = LogManager.GetLogger(typeof(SurveyorQRCodeTaskLogLogic));
    }
}
