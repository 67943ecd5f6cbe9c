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
            foreach (var set in container.EntitySets)
            {
                var table = set.Table ?? set.Name;
                if (context.Database.SqlQuery<long>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", table).Single() > 0) continue;
                context.Database.ExecuteSqlCommand(CreateTableSql(table, set.ElementType, ForeignKeyColumns(container, set.ElementType)));
            }
        }

        private const string NewGuidText = "lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))";

        // The program's database was not made from this model: the code writes null into the foreign
        // keys of lookups it marks required (a missing brand, model, type, ... clears the id), so
        // here, as there, a foreign key column that is not part of the key takes null.
        private static HashSet<string> ForeignKeyColumns(EntityContainer container, EntityType type)
        {
            return new HashSet<string>(container.AssociationSets.SelectMany(a => a.ElementType.ReferentialConstraints)
                .Where(c => c.ToRole.GetEntityType() == type).SelectMany(c => c.ToProperties).Select(p => p.Name));
        }

        private static string CreateTableSql(string table, EntityType type, HashSet<string> foreignKeys)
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
                columns.Add("\"" + p.Name + "\" " + p.TypeName + (p.Nullable || (foreignKeys.Contains(p.Name) && !keys.Contains(p.Name)) ? "" : " NOT NULL") + newGuid);
            }
            if (!autoIncrement) columns.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => "\"" + k + "\"")) + ")");
            return "CREATE TABLE \"" + table + "\" (" + string.Join(", ", columns) + ")";
        }
    }
}
