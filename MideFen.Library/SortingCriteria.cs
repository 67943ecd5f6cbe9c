using System.Collections.Generic;

namespace MideFen.Library
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }

    public class SortBy
    {
        /// <summary>
        /// Property name of the element type, matched ignoring case.
        /// </summary>
        public string Name { get; set; }
        public SortDirection Direction { get; set; }
    }

    public class SortingCriteria : List<SortBy>
    {
    }

    public class PagingCriteria
    {
        /// <summary>
        /// Zero-based: the first page is 0.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}
