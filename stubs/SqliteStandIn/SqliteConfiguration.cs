// SQL Server stand-in: the EF6 configuration that runs the program's DbContexts on a SQLite file.
// Selected by App.config (<entityFramework codeConfigurationType=...>); main code does not change for it.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace MideFen.SqliteStandIn
{
    public class SqliteConfiguration : DbConfiguration
    {
        public SqliteConfiguration()
        {
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            // Under Mono the netstandard SQLiteConnection reports no DbProviderFactory of its own.
            SetProviderFactoryResolver(new FactoryResolver());
            // Every context gets its tables created from its own model when the file is new.
            AddDependencyResolver(new InitializerResolver());
            SetModelStore(new StandInModelStore());
            AddInterceptor(new OffsetWithoutLimit());
            SQLiteFunction.RegisterFunction(typeof(TruncateTimeFunction));
        }

        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }

        private class InitializerResolver : IDbDependencyResolver
        {
            public object GetService(Type type, object key)
            {
                if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(IDatabaseInitializer<>)) return null;
                return Activator.CreateInstance(typeof(CreateTablesIfMissing<>).MakeGenericType(type.GetGenericArguments()));
            }

            public System.Collections.Generic.IEnumerable<object> GetServices(Type type, object key)
            {
                var service = GetService(type, key);
                return service == null ? new object[0] : new[] { service };
            }
        }
    }
}
