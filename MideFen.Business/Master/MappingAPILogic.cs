/*
 * Looks up a MappingAPI record by key and secret, and reads accident locations for a date and time
 * window through a stored procedure. Both methods use the one MyContext, which the caller either
 * passes in or the parameterless constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
namespace MideFen.Business.Master
{
    public class MappingAPILogic
    {
        MideFen.DataAccess.MyContext _context = null;
        public MappingAPILogic()
        {
            _context = new MyContext();
        }
        public MappingAPILogic(MyContext context)
        {
            _context = context;
        }
        public MappingAPI GetMappingAPIById(string key, string secret)
        {
            // A new repository is built on every call, over the shared context.
            MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.MappingAPI> _MappingAPIRepo = new MideFen.DataAccess.Repository<MappingAPI>(_context);
            // The key and the secret must both match. SingleOrDefault returns null when no row
            // matches, and throws when more than one row does.
            var query = _MappingAPIRepo.GetQuery().Where(t => t.MappingAPIKey == key && t.MappingAPISecret == secret);
            return query.SingleOrDefault();
        }
        public List<AccidentLocation> GetAccidentLocation(AccidentLocationSearch model)
        {
            List<AccidentLocation> result = new List<AccidentLocation>();
            // Any failure in the procedure call is passed on to the caller, so an empty list
            // only ever means a range with no accidents.
            try
            {
                // The four values go in as start date, end date, start time, end time. ToList runs
                // the query here, inside the try.
                var query = _context.Proc_GetAccidentLocation(model.StartDate, model.EndDate, model.StartTime, model.EndTime);
                result = query.ToList();
            }
            catch (Exception ex)
            {
                throw;
            }
            return result;
        }
    }
}
