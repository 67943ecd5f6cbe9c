using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace MideFen.Library
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// Orders by each SortBy in turn (OrderBy, then ThenBy). Names that are no property of T
        /// are skipped; a null or empty criteria returns the query as it is. The calls are built
        /// as expression trees, so EF translates them to ORDER BY.
        /// </summary>
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> query, SortingCriteria sorting)
        {
            if (sorting == null)
                return query;

            bool first = true;
            foreach (var sort in sorting)
            {
                PropertyInfo prop = FindProperty(typeof(T), sort.Name);
                if (prop == null)
                    continue;

                var t = Expression.Parameter(typeof(T), "t");
                var key = Expression.Lambda(Expression.Property(t, prop), t);
                string method = (first ? "OrderBy" : "ThenBy") + (sort.Direction == SortDirection.Descending ? "Descending" : "");
                var call = Expression.Call(typeof(Queryable), method, new[] { typeof(T), prop.PropertyType }, query.Expression, Expression.Quote(key));
                query = query.Provider.CreateQuery<T>(call);
                first = false;
            }
            return query;
        }

        /// <summary>
        /// Skips PageIndex pages of PageSize rows and takes one page. EF needs an ordered query.
        /// </summary>
        public static IQueryable<T> Page<T>(this IQueryable<T> query, PagingCriteria paging)
        {
            if (paging == null)
                return query;

            return query.Skip(paging.PageIndex * paging.PageSize).Take(paging.PageSize);
        }

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            // an exact match wins over one that differs only in case
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(p => p.Name != name)
                .FirstOrDefault();
        }
    }
}
