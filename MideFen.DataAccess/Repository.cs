/*
 * Generic data access over one DbSet. Query methods return an IQueryable or run at once against
 * the database. Add and Remove only mark entities in the context, and nothing reaches the database
 * until SaveChanges.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace MideFen.DataAccess
{
    /// <summary>
    /// EF6 repository over one entity set. Several repositories share one MyContext, so SaveChanges
    /// on any of them saves every pending change of that context.
    /// </summary>
    public class Repository<TEntity> : IRepository<TEntity> where TEntity : class
    {
        private readonly MyContext _context;
        private readonly DbSet<TEntity> _set;

        public Repository(MyContext context)
        {
            _context = context;
            _set = context.Set<TEntity>();
        }

        public IQueryable<TEntity> GetQuery()
        {
            // The set is returned as it is, so callers can chain Where or Select calls that EF
            // turns into one SQL query.
            return _set;
        }

        public IQueryable<TEntity> Find(Expression<Func<TEntity, bool>> predicate)
        {
            return _set.Where(predicate);
        }

        public TEntity Single(Expression<Func<TEntity, bool>> predicate)
        {
            // Single throws when no row, or more than one row, matches; First throws only when no
            // row matches.
            return _set.Single(predicate);
        }

        public TEntity First(Expression<Func<TEntity, bool>> predicate)
        {
            return _set.First(predicate);
        }

        public int Count(Expression<Func<TEntity, bool>> predicate)
        {
            return _set.Count(predicate);
        }

        public void Add(TEntity entity)
        {
            _set.Add(entity);
        }

        public void Remove(TEntity entity)
        {
            _set.Remove(entity);
        }

        public int SaveChanges()
        {
            return _context.SaveChanges();
        }
    }
}
