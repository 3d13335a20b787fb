/*
 * Tests the series manager's numbering against a tenant database built by TenantFixture. The
 * fixture points the common connection string at that database, recreates the database from
 * TemplateDB.sql, and registers it as tenant 90019. It then registers the data layer, the token
 * helpers and the file helper, and calls DependencyConfig.Register. Each test inserts its own
 * series and formats, then asks for codes on given dates. The first test checks that the numbers
 * run one after another and that an inactive series is refused. The second checks which of two
 * formats covering the same date is picked.
 */
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Series.Managers;
using Ellano.Security;
using Ellano.Security.Principal;
using Microsoft.Extensions.Configuration;
using Ellano.Tests.Web;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Platform
{
    /// <summary>
    /// A tenant database (90019, apart from the ids the program gives its tenants) made from the program's TemplateDB.sql, with the container filled the
    /// way the program's start fills it.
    /// </summary>
    public class TenantFixture
    {
        /// <summary>
        /// The server part of the connection string is shared; each database name is added to it.
        /// </summary>
        private const string Server = "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres;";
        /// <summary>
        /// The tenant database also serves as the common database through ConnectionStrings:common.
        /// </summary>
        public static readonly string Conn = Server + $"Database={TestDb.Tenant}";

        public TenantFixture()
        {
            // Settings are put in place before the database and container are set up.
            Configure();
            var container = TenantDatabase(TestDb.Tenant, "90019");
            container.RegisterType<ITokenHelper, Ellano.Core.Helpers.Base64TokenHelper>();
            // Base64TokenHelper is the unnamed default for ITokenHelper; the AES helper can be
            // resolved only by the name "AESHelper".
            container.RegisterType<ITokenHelper, Ellano.Core.Helpers.AESTokenHelper>("AESHelper");
            container.RegisterType<Ellano.Core.Helpers.IFileHelper, Ellano.Helpers.FileHelper.FileHelper>();
            DependencyConfig.Register();
        }

        /// <summary>
        /// Makes the database anew from TemplateDB.sql, registers it under the tenant id and puts the
        /// data layer in the container; gives the container.
        /// </summary>
        public static IEllanoContainer TenantDatabase(string db, string tenantId)
        {
            // "with (force)" ends any open connections, so the drop succeeds even while an earlier
            // run still holds the database.
            Sql("postgres", $"drop database if exists {db} with (force); create database {db}");
            // TemplateDB.sql is read from the DBScript folder in the test output directory.
            Sql(db, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DBScript", "TemplateDB.sql")));
            // The registry key is the tenant id as text, matching the TenantId that the identities
            // carry.
            DbRegistry.RegisterDatabase(tenantId, Server + $"Database={db}", db);
            var container = DependencyConfig.GetContainer();
            // IRepository resolves to Repository by default, and to the document repository under
            // the name "NsDbRepository".
            container.RegisterType<IRepository, Repository>();
            container.RegisterType<IRepository, NsDbRepository>("NsDbRepository");
            container.RegisterType<IDbContext, Ellano.Data.DbProviders.PgSqlDbProvider.DbContext>();
            container.RegisterType<INsDbContext, Ellano.Data.DbProviders.MongoDbProvider.DbContext>();
            return container;
        }

        // Settings are global and other tests set theirs, so each test sets them again.
        public static void Configure() =>
            ConfigurationRegistry.Config(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:common"] = Conn }).Build());

        /// <summary>
        /// A property, so each use builds a new identity for tenant 90019.
        /// </summary>
        public static AppIdentity Identity => new AppIdentity("tester", 1) { TenantId = 90019 };
    }

    public class SeriesTests : IClassFixture<TenantFixture>
    {
        /// <summary>
        /// The class fixture is built once, but other test classes replace the global settings, so
        /// each test sets them again.
        /// </summary>
        public SeriesTests() => TenantFixture.Configure();

        private static ActionRequest Act() => ActionRequest.NewRequest(TenantFixture.Identity);
        private static SelectRequest Read() => SelectRequest.NewRequest(TenantFixture.Identity);

        [Fact]
        public async Task SeriesGivesConsecutiveFormattedNumbersAndRefusesAnInactiveSeries()
        {
            // Sql returns an object, so Convert turns the returned seriesid into a long.
            var seriesId = Convert.ToInt64(Sql(TestDb.Tenant, "insert into ellano_series (seriesname, statusid) values ('Invoices', 1) returning seriesid"));
            // In the interpolated string, {{{{YYYY}}}} yields the literal {{YYYY}}. The format
            // starts at 1, pads to 4 digits with '0', has a lastnumber of 0, and covers 2024.
            Sql(TestDb.Tenant, $@"insert into ellano_seriesformats (seriesid, seriesformat, startingnumber, numbersize, numberprefix, lastnumber, fromdate, todate, statusid)
                values ({seriesId}, 'INV/{{{{YYYY}}}}/{{{{SN}}}}', 1, 4, '0', 0, '2024-01-01', '2024-12-31', 1)");
            var manager = DependencyConfig.Resolve<ISeriesManager>();

            var first = await manager.ProcessSeriesCodeAsync(Act(), seriesId, new DateTime(2024, 3, 5));
            var second = await manager.ProcessSeriesCodeAsync(Act(), seriesId, new DateTime(2024, 3, 6));

            // Two calls in 2024 give 0001 and then 0002, so each call moves the last number on by
            // one.
            Assert.Equal(("INV/2024/0001", "INV/2024/0002"), (first.Result.SeriesCode, second.Result.SeriesCode));
            // Setting statusid to 2 makes the next call fail with an error message containing
            // "InActive".
            Sql(TestDb.Tenant, $"update ellano_series set statusid = 2 where seriesid = {seriesId}");
            var inactive = await manager.ProcessSeriesCodeAsync(Act(), seriesId, new DateTime(2024, 3, 7));
            Assert.Equal(ResponseStatus.Error, inactive.Status);
            Assert.Contains("InActive", inactive.Message);
        }

        /// <summary>An open-ended format and a later dated one both cover the date: the dated one gives the code, as in the preview.</summary>
        [Fact]
        public async Task SeriesTakesTheDatedFormatOverAnOpenEndedOne()
        {
            var seriesId = Convert.ToInt64(Sql(TestDb.Tenant, "insert into ellano_series (seriesname, statusid) values ('Receipts', 1) returning seriesid"));
            // The first format is open-ended (istodateundefined) from 2023-01-01, so it also
            // covers 5 March 2024. The second format is dated for the whole of 2024.
            Sql(TestDb.Tenant, $@"insert into ellano_seriesformats (seriesid, seriesformat, startingnumber, numbersize, numberprefix, lastnumber, fromdate, todate, istodateundefined, statusid)
                values ({seriesId}, 'ANY/{{{{SN}}}}', 1, 4, '0', 0, '2023-01-01', '2023-01-01', true, 1),
                       ({seriesId}, 'REC/{{{{YYYY}}}}/{{{{SN}}}}', 1, 4, '0', 0, '2024-01-01', '2024-12-31', false, 1)");

            var code = await DependencyConfig.Resolve<ISeriesManager>().ProcessSeriesCodeAsync(Act(), seriesId, new DateTime(2024, 3, 5));

            // The dated format wins, so the code is REC/2024/0001 and not ANY/0001.
            Assert.Equal("REC/2024/0001", code.Result.SeriesCode);
        }
    }
}
