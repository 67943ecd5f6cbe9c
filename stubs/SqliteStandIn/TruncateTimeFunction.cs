// SQL Server stand-in: EF6's canonical DbFunctions.TruncateTime reaches SQLite as a call of a function
// "TruncateTime" that SQLite lacks; this gives it, as SQL Server's translation does: the date at midnight.
using System;
using System.Data.SQLite;
using System.Globalization;

namespace MideFen.SqliteStandIn
{
    [SQLiteFunction(Name = "TruncateTime", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class TruncateTimeFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return null;
            var value = DateTime.Parse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            return value.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
