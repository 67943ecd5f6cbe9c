using System.Linq;

namespace MideFen.Library.Datatables
{
    /// <summary>
    /// Request model of a jQuery DataTables server-side grid.
    /// </summary>
    public class DTParameters
    {
        public int Draw { get; set; }
        public DTColumn[] Columns { get; set; }
        public DTOrder[] Order { get; set; }
        public int Start { get; set; }
        public int Length { get; set; }
        public DTSearch Search { get; set; }

        /// <summary>
        /// Data name of the column of the first order entry; null when nothing is ordered.
        /// </summary>
        public string SortOrder
        {
            get
            {
                return Columns != null && Order != null && Order.Length > 0 ? Columns[Order[0].Column].Data : null;
            }
        }
    }

    public class DTColumn
    {
        public string Data { get; set; }
        public string Name { get; set; }
        public DTSearch Search { get; set; }
    }

    public class DTOrder
    {
        public int Column { get; set; }
        public DTOrderDir Dir { get; set; }
    }

    public enum DTOrderDir
    {
        ASC,
        DESC
    }

    public class DTSearch
    {
        public string Value { get; set; }
    }

    public static class DataTablesExtension
    {
        /// <summary>
        /// Search text of the column whose data (or name) is columnName; null when there is none.
        /// </summary>
        public static string GetSearchValueByColumnName(this DTParameters param, string columnName)
        {
            var column = param.Columns?.FirstOrDefault(c => c.Data == columnName || c.Name == columnName);
            return column?.Search?.Value;
        }
    }
}
