/*
 * Reads and writes surveyor QR code log records through a generic repository over one context.
 * That context either comes from the caller or is created by the parameterless constructor.
 */
using System;
using System.Linq;
using System.Data.Entity;
using log4net;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;

namespace MideFen.Business.Master
{
    public class SurveyorQRCodeLogLogic
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SurveyorQRCodeLogLogic));
        MyContext _context = null;

        public SurveyorQRCodeLogLogic()
        {
            this._context = new MyContext();
        }

        public SurveyorQRCodeLogLogic(MyContext context)
        {
            this._context = context;
        }

        public SurveyorQRCodeLog GetSurveyorQRCodeLogById(string id)
        {
            Repository<SurveyorQRCodeLog> rep = new Repository<SurveyorQRCodeLog>(_context);
            // The id string is parsed into a Guid, so a malformed id throws here; SingleOrDefault
            // yields null when no row matches.
            return rep.GetQuery().Where(t => t.Id.Equals(new Guid(id))).SingleOrDefault();
        }

        public BaseResult<Boolean> SaveSurveyorQRCodeLog(SurveyorQRCodeLog obj)
        {
            var result = new BaseResult<Boolean>();

            using (var contextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<SurveyorQRCodeLog> rep = new Repository<SurveyorQRCodeLog>(this._context);
                    // The creation audit fields are always overwritten here with the local time
                    // and "system", whatever the caller set.
                    obj.CreateDate = DateTime.Now;
                    obj.CreateBy = "system";
                    rep.Add(obj);
                    rep.SaveChanges();
                    result.Result = true;
                    contextTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // On failure, Result is not set to true, the exception text is returned in
                    // Message, and the transaction is rolled back before logging.
                    result.Message = ex.Message;
                    contextTransaction.Rollback();

                    logger.Error(string.Format("Method = {0}", "SaveSurveyorQRCodeLog"), ex);
                }
            }
            return result;
        }
    }
}
