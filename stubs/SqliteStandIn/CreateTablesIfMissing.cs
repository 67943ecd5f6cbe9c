// SQL Server stand-in: EF6's SQLite provider creates no schema, so this initializer creates every
// table, column and primary key of a context's own store model in the SQLite file when it is missing.
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace MideFen.SqliteStandIn
{
    public class CreateTablesIfMissing<TContext> : IDatabaseInitializer<TContext> where TContext : DbContext
    {
        public void InitializeDatabase(TContext context)
        {
            var workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            var container = workspace.GetItems<EntityContainer>(DataSpace.SSpace).Single();
            // A foreign key column may hold NULL: the code stores null for "no selection" (e.g. a car
            // model) even where the model maps the relation as required.
            var foreignKeys = new HashSet<EdmProperty>(container.AssociationSets.SelectMany(a => a.ElementType.Constraint.ToProperties));
            foreach (var set in container.EntitySets)
            {
                var table = set.Table ?? set.Name;
                if (context.Database.SqlQuery<long>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", table).Single() > 0) continue;
                context.Database.ExecuteSqlCommand(CreateTableSql(table, set.ElementType, foreignKeys));
            }
        }

        private const string NewGuidText = "lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))";

        private static string CreateTableSql(string table, EntityType type, HashSet<EdmProperty> foreignKeys)
        {
            var keys = type.KeyMembers.Select(k => k.Name).ToList();
            var single = keys.Count == 1 ? type.Properties[keys[0]] : null;
            var autoIncrement = single != null && single.IsStoreGeneratedIdentity && single.TypeName.Contains("int");
            var columns = new List<string>();
            foreach (var p in type.Properties)
            {
                if (autoIncrement && p == single) { columns.Add("\"" + p.Name + "\" INTEGER PRIMARY KEY AUTOINCREMENT"); continue; }
                // SQL Server makes a new id for an identity key of type uniqueidentifier; so does this
                // default, as the text in which the SQLite provider sends a Guid.
                var newGuid = p.IsStoreGeneratedIdentity && p.TypeName == "uniqueidentifier" ? " DEFAULT (" + NewGuidText + ")" : "";
                columns.Add("\"" + p.Name + "\" " + p.TypeName + (p.Nullable || (foreignKeys.Contains(p) && !keys.Contains(p.Name)) ? "" : " NOT NULL") + newGuid);
            }
            if (!autoIncrement) columns.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => "\"" + k + "\"")) + ")");
            return "CREATE TABLE \"" + table + "\" (" + string.Join(", ", columns) + ")";
        }
    }
}
