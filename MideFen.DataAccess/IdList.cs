/*
 * Lets a list of ints be passed to SQL Server as a table-valued parameter, yielding one row per
 * item, in list order, with a single Int column named "Id".
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;

namespace MideFen.DataAccess
{
    /// <summary>
    /// Table-Valued Parameter
    /// </summary>
    public class IdList : List<int>, IEnumerable<SqlDataRecord>
    {
        /// <summary>
        /// Enumerator of SqlDataRecord
        /// </summary>
        /// <returns>SqlDataRecord</returns>
        IEnumerator<SqlDataRecord> IEnumerable<SqlDataRecord>.GetEnumerator()
        {
            var sqlRow = new SqlDataRecord(new SqlMetaData("Id", System.Data.SqlDbType.Int));
            
            foreach (int id in this)
            {
                sqlRow.SetInt32(0, id);
                // The same record object is yielded every time and overwritten for the next item,
                // so each row must be read before advancing.
                yield return sqlRow;
            }
        }
    }
}
