using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MideFen.Library.Datatables;

namespace MideFen.Library
{
    /// <summary>
    /// Server side of a jQuery DataTables grid: filters, counts, sorts and pages a query.
    /// </summary>
    public class ResultSet<T>
    {
        /// <summary>
        /// Rows matching the predicate, before paging. Set by GetResult/GetResultFuncOrderBy.
        /// </summary>
        public int rowCount { get; set; }

        /// <summary>
        /// Sorts by the grid's ordered columns (their data names as properties of T).
        /// </summary>
        public IEnumerable<T> GetResult(DTParameters param, IQueryable<T> query, Expression<Func<T, bool>> predicate)
        {
            return GetResultFuncOrderBy(param, query, predicate);
        }

        /// <summary>
        /// orderBy, when given, sorts in memory over every matching row, in the direction of the
        /// grid's first order entry. Otherwise sorting (or, when null, the grid's ordered
        /// columns) sorts in the query. Returns the page as a list.
        /// </summary>
        public IEnumerable<T> GetResultFuncOrderBy(DTParameters param, IQueryable<T> query, Expression<Func<T, bool>> predicate, Func<T, object> orderBy = null, SortingCriteria sorting = null)
        {
            IQueryable<T> filtered = query.Where(predicate);
            rowCount = filtered.Count();

            IQueryable<T> sorted;
            if (orderBy != null)
            {
                bool desc = param.Order != null && param.Order.Length > 0 && param.Order[0].Dir == DTOrderDir.DESC;
                sorted = (desc ? filtered.AsEnumerable().OrderByDescending(orderBy) : filtered.AsEnumerable().OrderBy(orderBy)).AsQueryable();
            }
            else
            {
                var criteria = new SortingCriteria();
                if (sorting != null)
                {
                    criteria.AddRange(sorting);
                }
                else if (param.Order != null && param.Columns != null)
                {
                    criteria.AddRange(param.Order.Select(o => new SortBy
                    {
                        Name = param.Columns[o.Column].Data,
                        Direction = o.Dir == DTOrderDir.DESC ? SortDirection.Descending : SortDirection.Ascending
                    }));
                }
                // the first scalar property (the key of the entities) ends the order, so that
                // paging always has a sorted, stable input
                criteria.Add(new SortBy { Name = typeof(T).GetProperties().First(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string)).Name });
                sorted = filtered.OrderBy(criteria);
            }

            sorted = sorted.Skip(param.Start);
            // DataTables sends length -1 for "all rows"
            if (param.Length > 0)
            {
                sorted = sorted.Take(param.Length);
            }
            return sorted.ToList();
        }
    }
}
