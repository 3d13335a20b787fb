using Ellano.Configurations;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Series.Managers;
using Ellano.Security;
using Ellano.Security.Principal;
using Ellano.Utilities.Conflicts.Managers;
using Microsoft.Extensions.Configuration;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Platform
{
    /// <summary>
    /// A tenant database (90019, apart from the ids the program gives its tenants) made from the program's TemplateDB.sql, with the container filled the
    /// way the program's start fills it.
    /// </summary>
    public class TenantFixture
    {
        private const string Server = "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres;";
        public static readonly string Conn = Server + $"Database={Ellano.Tests.Web.TestDb.J9}";

        public TenantFixture()
        {
            using (var pg = new NpgsqlConnection(Server + "Database=postgres"))
            {
                pg.Open();
                new NpgsqlCommand($"drop database if exists {Ellano.Tests.Web.TestDb.J9} with (force); create database {Ellano.Tests.Web.TestDb.J9}", pg).ExecuteNonQuery();
            }
            Sql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DBScript", "TemplateDB.sql")));
            Configure();
            DbRegistry.RegisterDatabase("90019", Conn, Ellano.Tests.Web.TestDb.J9);
            var container = DependencyConfig.GetContainer();
            container.RegisterType<IRepository, Repository>();
            container.RegisterType<IRepository, NsDbRepository>("NsDbRepository");
            container.RegisterType<IDbContext, Ellano.Data.DbProviders.PgSqlDbProvider.DbContext>();
            container.RegisterType<INsDbContext, Ellano.Data.DbProviders.MongoDbProvider.DbContext>();
            container.RegisterType<ITokenHelper, Ellano.Core.Helpers.Base64TokenHelper>();
            container.RegisterType<ITokenHelper, Ellano.Core.Helpers.AESTokenHelper>("AESHelper");
            container.RegisterType<Ellano.Core.Helpers.IFileHelper, Ellano.Helpers.FileHelper.FileHelper>();
            DependencyConfig.Register();
        }

        // Settings are global and other tests set theirs, so each test sets them again.
        public static void Configure() =>
            ConfigurationRegistry.Config(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:common"] = Conn }).Build());

        public static object Sql(string sql)
        {
            using var db = new NpgsqlConnection(Conn);
            db.Open();
            return new NpgsqlCommand(sql, db).ExecuteScalar();
        }

        public static AppIdentity Identity => new AppIdentity("tester", 1) { TenantId = 90019 };
    }

    public class SeriesTemplatesCryptoConflictsTests : IClassFixture<TenantFixture>
    {
        public SeriesTemplatesCryptoConflictsTests() => TenantFixture.Configure();

        private static ActionRequest Act() => ActionRequest.NewRequest(TenantFixture.Identity);
        private static SelectRequest Read() => SelectRequest.NewRequest(TenantFixture.Identity);

        [Fact]
        public async Task SeriesGivesConsecutiveFormattedNumbersAndRefusesAnInactiveSeries()
        {
            var seriesId = Convert.ToInt64(TenantFixture.Sql("insert into ellano_series (seriesname, statusid) values ('Invoices', 1) returning seriesid"));
            TenantFixture.Sql($@"insert into ellano_seriesformats (seriesid, seriesformat, startingnumber, numbersize, numberprefix, lastnumber, fromdate, todate, statusid)
                values ({seriesId}, 'INV/{{{{YYYY}}}}/{{{{SN}}}}', 1, 4, '0', 0, '2024-01-01', '2024-12-31', 1)");
            var manager = DependencyConfig.Resolve<ISeriesManager>();

            var first = await manager.ProcessSeriesCodeAsync(Act(), seriesId, new DateTime(2024, 3, 5));
            var second = await manager.ProcessSeriesCodeAsync(Act(), seriesId, new DateTime(2024, 3, 6));

            Assert.Equal(("INV/2024/0001", "INV/2024/0002"), (first.Result.SeriesCode, second.Result.SeriesCode));
            TenantFixture.Sql($"update ellano_series set statusid = 2 where seriesid = {seriesId}");
            var inactive = await manager.ProcessSeriesCodeAsync(Act(), seriesId, new DateTime(2024, 3, 7));
            Assert.Equal(ResponseStatus.Error, inactive.Status);
            Assert.Contains("InActive", inactive.Message);
        }

        [Fact]
        public async Task ConflictCountAboveTheThresholdOfAnErrorCheckFlagsItsLog()
        {
            var seriesId = Convert.ToInt64(TenantFixture.Sql("insert into ellano_series (seriesname, statusid) values ('Checks', 1) returning seriesid"));
            var conflictId = Convert.ToInt64(TenantFixture.Sql($"insert into ellanoutilities_conflicts (conflictname, conflicttype, thresoldlevel, seriesid, statusid) values ('Unpaid invoices', 'Error', 10, {seriesId}, 1) returning conflictid"));
            var manager = DependencyConfig.Resolve<IConflictManager>();

            await manager.UpdateConflictsDataAsync(Act(), conflictId, 10);
            await manager.UpdateConflictsDataAsync(Act(), conflictId, 11);

            Assert.Equal("1,2", TenantFixture.Sql($"select string_agg(statusid::text, ',' order by conflictlogid) from ellanoutilities_conflictslog where conflictid = {conflictId}"));
            Assert.Equal(11L, TenantFixture.Sql($"select overallcount from ellanoutilities_conflicts where conflictid = {conflictId}"));
        }
    }
}
