// Stands in for the provider factory lookup EF gets from SQL Server's client: the System.Data.SQLite
// build served here gives EF no provider factory for its connections. Named from config by
// <entityFramework codeConfigurationType="ContractManager.Stubs.SQLiteConfiguration, ContractManager.Stubs">;
// the provider services and DbProviderFactories are registered in config.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace ContractManager.Stubs
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            Loaded += (sender, args) => args.ReplaceService<IDbProviderFactoryResolver>((resolver, key) => new SQLiteProviderFactoryResolver(resolver));
        }

        private class SQLiteProviderFactoryResolver : IDbProviderFactoryResolver
        {
            private readonly IDbProviderFactoryResolver _default;

            public SQLiteProviderFactoryResolver(IDbProviderFactoryResolver defaultResolver)
            {
                _default = defaultResolver;
            }

            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SQLiteFactory.Instance : _default.ResolveProviderFactory(connection);
            }
        }
    }
}
