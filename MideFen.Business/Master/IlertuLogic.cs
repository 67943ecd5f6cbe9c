/*
 * Looks up an ILertUService row by insurance company code and writes ILertULog entries, using one
 * MyContext that is either supplied or created by the parameterless constructor.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Linq;

namespace MideFen.Business.Master
{
    public class IlertuLogic
    {
        MyContext _context = null;

        public IlertuLogic()
        {
            _context = new MyContext();
        }
        public IlertuLogic(MyContext context)
        {
            _context = context;
        }

        public ILertUService GetILertUService(string insuranceCompanyCode)
        {
            Repository<ILertUService> iLertUServiceRepo = new Repository<ILertUService>(_context);
            // Take(1) keeps at most the first match, so SingleOrDefault returns null when there is
            // none and never throws on duplicates.
            return iLertUServiceRepo.GetQuery().Where(x => x.InsuranceCompanyCode == insuranceCompanyCode).Take(1).SingleOrDefault();
        }

        public void SaveILertULog(ILertULog log)
        {
            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<ILertULog> iLertULogRepo = new Repository<ILertULog>(_context);
                    // Stamps the creation time here, replacing any value the caller set.
                    log.CreatedDatetime = DateTime.Now;
                    iLertULogRepo.Add(log);
                    iLertULogRepo.SaveChanges();
                    transaction.Commit();
                }
                catch
                {
                    // Rolls back, then rethrows so callers see the original failure.
                    transaction.Rollback();
                    throw;
                }
            }
        }

    }
}
