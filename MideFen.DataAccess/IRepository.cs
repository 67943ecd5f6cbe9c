/*
 * Declares generic data access for one entity class. Queries are built as IQueryable, lookups and
 * counts take a predicate, and Add or Remove only persist when SaveChanges is called.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace MideFen.DataAccess
{
    public interface IRepository<TEntity> where TEntity : class
    {
        IQueryable<TEntity> GetQuery();
        IQueryable<TEntity> Find(Expression<Func<TEntity, bool>> predicate);
      
        TEntity Single(Expression<Func<TEntity, bool>> predicate);

        TEntity First(Expression<Func<TEntity, bool>> predicate);
        int Count(Expression<Func<TEntity, bool>> predicate);
        void Add(TEntity entity);
        void Remove(TEntity entity);
        /// <summary>
        /// Returns an int, which by the usual EF contract is the number of rows written.
        /// </summary>
        int SaveChanges();
    }

   
}
