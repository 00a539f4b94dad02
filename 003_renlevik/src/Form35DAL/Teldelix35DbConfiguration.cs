/*
 * Runs the Teldelix35DbEntities model on SQLite through System.Data.SQLite's Entity Framework 6
 * provider, and creates the database file from the embedded Teldelix35Db.sql (tables and lookup
 * rows) the first time a connection opens a file that has no tables yet. The model comes from the
 * named entry, so no initializer runs. Entity Framework picks this
 * configuration up by itself, as it is the only one in the assembly.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;

namespace renlevik.Form35DAL
{
    /// <summary>
    /// Entity Framework 6 builds this configuration once, before the first context needs it, and
    /// locks it afterwards, so every provider, resolver and interceptor has to be registered in the
    /// constructor.
    /// </summary>
    public class Teldelix35DbConfiguration : DbConfiguration
    {
        public Teldelix35DbConfiguration()
        {
            // The EF6 provider factory hands out the provider services, and the same instance is
            // registered under both invariant names below, so a model or connection naming either
            // provider reaches the same services.
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            // The plain ADO.NET factory serves the System.Data.SQLite name, and the EF6 factory
            // its own.
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            // The netstandard build of SQLiteConnection does not name its factory, so it is named here.
            SetProviderFactoryResolver(new FactoryResolver());
            // With no initializer, an empty database file gets its tables only from
            // CreateFromScript.
            SetDatabaseInitializer<Teldelix35DbEntities>(null);
            // The interceptor sees every connection Entity Framework opens and picks out the
            // SQLite ones itself.
            AddInterceptor(new CreateFromScript());
        }

        class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                // A SQLite store connection maps to the same EF6 factory registered above.
                if (connection is SQLiteConnection)
                    return SQLiteProviderFactory.Instance;
                // EntityConnection wraps the store connection and maps to Entity Framework's own
                // factory.
                if (connection is EntityConnection)
                    return EntityProviderFactory.Instance;
                // Any other connection type gets null from this resolver.
                return null;
            }
        }

        /// <summary>
        /// Before a store connection opens, creates the folder of its file; once it is open, runs the
        /// embedded Teldelix35Db.sql when the file has no tables yet.
        /// </summary>
        class CreateFromScript : IDbConnectionInterceptor
        {
            public void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
            {
                // SQLite creates a missing database file when it opens, but not a missing folder;
                // a relative Data Source such as data/forms.db is resolved against the working
                // folder, and CreateDirectory does nothing when the folder exists.
                if (connection is SQLiteConnection)
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(new SQLiteConnectionStringBuilder(connection.ConnectionString).DataSource)));
            }

            public void Opened(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
            {
                // The state check keeps the script off any connection that is not open when this
                // runs.
                if (!(connection is SQLiteConnection) || connection.State != System.Data.ConnectionState.Open)
                    return;
                using (var command = connection.CreateCommand())
                {
                    // sqlite_master lists tables, indexes, views and triggers, so a file holding
                    // any schema object at all, even one not from the script, counts as set up;
                    // only a count of zero runs the script.
                    command.CommandText = "SELECT count(*) FROM sqlite_master";
                    if (Convert.ToInt64(command.ExecuteScalar()) > 0)
                        return;
                    // The resource name has to match the embedded file exactly; a missing resource
                    // yields a null stream and the StreamReader throws.
                    using (var script = new StreamReader(typeof(Teldelix35DbEntities).Assembly.GetManifestResourceStream("Teldelix35Db.sql")))
                        command.CommandText = script.ReadToEnd();
                    // The whole script runs as one command, its statements in order, with no
                    // transaction opened here; if one fails, those before it stay, and the next
                    // open finds tables and skips the script.
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// The remaining interface members are required by IDbConnectionInterceptor and do
            /// nothing.
            /// </summary>
            public void BeganTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
            public void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
            public void Closed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void Closing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void ConnectionStringGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void ConnectionStringGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void ConnectionStringSet(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
            public void ConnectionStringSetting(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
            public void ConnectionTimeoutGetting(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
            public void ConnectionTimeoutGot(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
            public void DatabaseGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void DatabaseGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void DataSourceGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void DataSourceGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void Disposed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void Disposing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void EnlistedTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
            public void EnlistingTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
            public void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void ServerVersionGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void StateGetting(DbConnection connection, DbConnectionInterceptionContext<System.Data.ConnectionState> interceptionContext) { }
            public void StateGot(DbConnection connection, DbConnectionInterceptionContext<System.Data.ConnectionState> interceptionContext) { }
        }
    }
}
