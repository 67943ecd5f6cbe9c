/*
 * Returns every row of an entity type. When `Configurator.MasterCache` is on, rows come from
 * `Configurator`'s master data store keyed by the type's name. Otherwise, or on a cache miss, it
 * queries a new `MyContext`.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace MideFen.Business.Utility
{
    public static class ApplicationCache
    {
        public static List<TEntity> GetMaster<TEntity>() where TEntity : class
        {
            List<TEntity> result = new List<TEntity>();
            if (Configurator.MasterCache && Configurator.GetMasterData(typeof(TEntity).Name) != null)
            {
                result = (List<TEntity>)Configurator.GetMasterData(typeof(TEntity).Name);
                // `ToList` hands the caller a new list, so adding or removing items does not alter
                // the cached one. The entities themselves are shared.
                result = result.ToList<TEntity>();
            }
            else
            {
                var context = new MyContext();

                var repo = new Repository<TEntity>(context);
                result = repo.GetQuery().ToList();

                // A separate copy is stored. When caching is off, the whole store is cleared, not
                // just this type.
                if (Configurator.MasterCache)
                    Configurator.SetMasterData(typeof(TEntity).Name, result.ToList<TEntity>());
                else
                    Configurator.ClearMasterData();
            }
            return result;
        }
    }
}
