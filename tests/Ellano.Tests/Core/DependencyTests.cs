using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Series.Managers;
using Xunit;

namespace Ellano.Tests.Core
{
    public class DependencyTests
    {
        public DependencyTests()
        {
            // What the managers' shared base resolves, registered as StartupBase registers it.
            var container = DependencyConfig.GetContainer();
            container.RegisterType<IRepository, Repository>();
            container.RegisterType<IRepository, NsDbRepository>("NsDbRepository");
            container.RegisterType<IDbContext, Ellano.Data.DbProviders.PgSqlDbProvider.DbContext>();
            container.RegisterType<INsDbContext, Ellano.Data.DbProviders.MongoDbProvider.DbContext>();
        }

        [Fact]
        public void RegisterLetsEachProviderBindItsManager()
        {
            DependencyConfig.Register();

            Assert.IsType<AppKeyManager>(DependencyConfig.Resolve<IAppKeyManager>());
            Assert.IsType<SeriesManager>(DependencyConfig.Resolve<ISeriesManager>());
        }

        [Fact]
        public void NamedRegistrationResolvesByNameAndTheLaterOneWins()
        {
            var container = DependencyConfig.GetContainer();
            container.RegisterType<IRepository, Repository>("dependency-test");
            Assert.IsType<Repository>(DependencyConfig.Resolve<IRepository>("dependency-test"));

            container.RegisterType<IRepository, NsDbRepository>("dependency-test");
            Assert.IsType<NsDbRepository>(DependencyConfig.Resolve<IRepository>("dependency-test"));
            Assert.IsType<Repository>(DependencyConfig.Resolve<IRepository>());
        }

        [Fact]
        public void StartupConfigRunsEveryStartupProvider()
        {
            StartupConfig.Register();

            // Each start-up provider subscribes its handler to a static event of the contracts.
            Assert.Contains(Handlers(typeof(Ellano.Platform.Automation.Requests.ExecuteAction), "OnExecutedAction"),
                d => d.Method.DeclaringType == typeof(Ellano.Platform.Automation.AutomationStartupProvider));
            Assert.Contains(Handlers(typeof(Ellano.Platform.Apps.Requests.InstalledApp), "OnAppUpdateAction"),
                d => d.Method.DeclaringType.Name == "AppStartupProvider");
        }

        private static Delegate[] Handlers(Type type, string eventName) =>
            ((Delegate)type.GetField(eventName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
                ?.GetInvocationList() ?? Array.Empty<Delegate>();
    }
}
