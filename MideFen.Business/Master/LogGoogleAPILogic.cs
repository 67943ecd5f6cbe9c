/*
 * Writes one log record per call to the database through a repository on its context, which is
 * either passed in or created by the parameterless constructor.
 */
using System;
using MideFen.DataAccess.Entity;

namespace MideFen.Business.Master
{
    public class LogGoogleAPILogic
    {
        private MideFen.DataAccess.MyContext _context = null;

        public LogGoogleAPILogic()
        {
            _context = new MideFen.DataAccess.MyContext();
        }

        public LogGoogleAPILogic(MideFen.DataAccess.MyContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Stamps the call with the server's local time and saves it straight away.
        /// </summary>
        public void SaveLogGoogleAPI(LogGoogleAPI loggoogleAPI)
        {
            
            MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.LogGoogleAPI> logGoogleAPIRepo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.LogGoogleAPI>(_context);
            loggoogleAPI.CreateDate = DateTime.Now;
            logGoogleAPIRepo.Add(loggoogleAPI);
            // SaveChanges runs on the whole context, so any other pending changes tracked by a
            // shared context are saved along with this record.
            logGoogleAPIRepo.SaveChanges();
        }
    }
}
