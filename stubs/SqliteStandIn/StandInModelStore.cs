// SQL Server stand-in: builds each context's model from its own OnModelCreating for the SQLite
// provider, leaving out the entity types SQLite can't store (a TimeSpan column has no SQLite type).
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace MideFen.SqliteStandIn
{
    public class StandInModelStore : DbModelStore
    {
        public override DbCompiledModel TryLoad(Type contextType)
        {
            var builder = new DbModelBuilder();
            var context = FormatterServices.GetUninitializedObject(contextType);
            contextType.GetMethod("OnModelCreating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(context, new object[] { builder });
            builder.Ignore(contextType.Assembly.GetTypes().Where(t => t.GetProperties().Any(p => p.PropertyType == typeof(TimeSpan))));
            return builder.Build(new DbProviderInfo("System.Data.SQLite", "ISO8601")).Compile();
        }

        public override XDocument TryGetEdmx(Type contextType) { return null; }

        public override void Save(Type contextType, DbModel model) { }
    }
}
