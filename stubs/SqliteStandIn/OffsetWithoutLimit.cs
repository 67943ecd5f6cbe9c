// SQL Server stand-in: SQLite takes OFFSET only after a LIMIT, but the EF6 SQLite provider writes
// a Skip without a Take as a bare OFFSET. This interceptor adds "LIMIT -1" (no limit) in front.
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Text.RegularExpressions;

namespace MideFen.SqliteStandIn
{
    public class OffsetWithoutLimit : DbCommandInterceptor
    {
        private static readonly Regex BareOffset = new Regex(@"(?<!LIMIT\s+\S+\s+)(?<=\s)OFFSET\s");

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (command.CommandText.Contains("OFFSET"))
                command.CommandText = BareOffset.Replace(command.CommandText, "LIMIT -1 OFFSET ");
        }
    }
}
