/*
 * Saves one imported-file record for the signed-in account and returns its ImportId; a failure is
 * not thrown but comes back as a zero Result plus the exception message.
 */
using System;

using MideFen.Library;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System.Linq.Expressions;
using MideFen.Business.Utility;
using System.Data.Entity.Infrastructure;

namespace MideFen.Business.Master
{
    public class ImportFileLogic
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(AccountProfileLogic));
        /// <summary>
        /// Set by the parameterless constructor to a new context, or passed in by a caller so this
        /// work runs on the caller's context.
        /// </summary>
        private MideFen.DataAccess.MyContext _context = null;

        public ImportFileLogic()
        {
            _context = new DataAccess.MyContext();
        }

        public ImportFileLogic(MideFen.DataAccess.MyContext context)
        {
            this._context = context;
        }

        public BaseResult<long> saveImportFile(ImportFile obj, Authentication authen)
        {
            BaseResult<long> ret = new BaseResult<long>();

            string userId = authen != null ? authen.acc_id : "";
            string userName = authen != null ? authen.first_name + " " + authen.last_name : "";

            try
            {
                Repository<ImportFile> importFileRepo = new Repository<ImportFile>(_context);

                // With no authen, userId is empty and Guid.Parse throws, so the catch returns 0.
                obj.accId = Guid.Parse(userId);
                obj.CreatedDatetime = DateTime.Now;
                importFileRepo.Add(obj);
                importFileRepo.SaveChanges();
                // ImportId is read only after SaveChanges, so any key the store assigns on insert
                // is already on obj.
                ret.Result = obj.ImportId;
            }
            catch (Exception ex)
            {
                ret.Result = 0;
                ret.Message = ex.Message;
                logger.Error(String.Format("Method = {0},User = {1}", "saveImportFile", userName), ex);
            }
            return ret;
        }
    }
}
