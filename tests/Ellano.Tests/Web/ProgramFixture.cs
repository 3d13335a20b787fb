using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Ellano.Configurations;
using Ellano.Core.Loggers;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Web.Server;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using MongoDB.Driver;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// The program in process: 028's Program/Startup as written, against PostgreSQL and the MongoDB
    /// stand-in on 127.0.0.1, with a common database of its own (dropped first, so the sandbox
    /// bootstrap creates it, the template tenant and its admin). Shared by every HTTP test through
    /// the "Program" collection.
    /// </summary>
    public class ProgramFixture : WebApplicationFactory<Program>
    {
        /// <summary>ELLANO_TEST_NAME keeps runs in several checkouts apart (default "test").</summary>
        private static readonly string Name = Environment.GetEnvironmentVariable("ELLANO_TEST_NAME") ?? "test";
        public static readonly string CommonDb = "ellano_" + Name + "_common";
        public static readonly string CommonNsDb = CommonDb + "_nsdb";
        public static readonly string TemplatePrefix = "ellano" + Name;
        public const string Postgres = "Server=127.0.0.1;Port=5432;Database={0};User Id=postgres;Password=postgres";
        public const string Mongo = "mongodb://127.0.0.1:27017/";

        /// <summary>The admin the bootstrap creates (031 CommonManager.CreateTemplateDBAsync), with the
        /// password TemplateSettings:AdminPassword gives it.</summary>
        public static readonly string AdminUserName = CommonDb + "@tenant.example";
        public const string AdminPassword = "Ellano@Test1";

        private IConfiguration _configuration;
        private readonly string[] _databaseIds = { "0", "-1", "nsdb_0" };
        private readonly Dictionary<string, (string Connection, string Name)> _databases = new();

        public ProgramFixture()
        {
            DropDatabases();
            _ = Server;
            // What the start set in the program's statics, for Restore.
            _configuration = ConfigurationRegistry.Configuration;
            foreach (var id in _databaseIds.Where(DbRegistry.IsDatabaseRegistered))
                _databases[id] = (DbRegistry.GetConnectionString(id), DbRegistry.GetNsDbName(id.Replace("nsdb_", "")));
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // The file helper saves under the current directory's wwwroot (the content root where
            // the program runs); static files are served from there too.
            builder.UseWebRoot(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot"));
            builder.ConfigureAppConfiguration((_, config) => config.AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ConnectionStrings:common"] = string.Format(Postgres, CommonDb),
                ["ConnectionStrings:common_nsdb"] = CommonNsDb,
                ["TemplateSettings:Prefix"] = TemplatePrefix,
                ["TemplateSettings:AdminPassword"] = AdminPassword,
                ["AppSettings:Environment"] = "sandbox",
                ["AppSettings:IsInMaintenance"] = "false",
            }));
        }

        private static void DropDatabases()
        {
            using (var connection = new NpgsqlConnection(string.Format(Postgres, "postgres")))
            {
                connection.Open();
                var names = new List<string>();
                using (var command = new NpgsqlCommand("select datname from pg_database where datname = @common or datname like @prefix", connection))
                {
                    command.Parameters.AddWithValue("common", CommonDb);
                    command.Parameters.AddWithValue("prefix", TemplatePrefix + "\\_%");
                    using var reader = command.ExecuteReader();
                    while (reader.Read()) names.Add(reader.GetString(0));
                }
                foreach (var name in names)
                    using (var drop = new NpgsqlCommand($"drop database if exists \"{name}\" with (force)", connection))
                        drop.ExecuteNonQuery();
            }
            new MongoClient(Mongo).DropDatabase(CommonNsDb);
        }

        /// <summary>
        /// Puts back what the program set in its statics (settings, common databases, the common log
        /// writer), which other test classes set for themselves.
        /// </summary>
        public void Restore()
        {
            ConfigurationRegistry.Config(_configuration);
            foreach (var (id, db) in _databases)
                DbRegistry.RegisterDatabase(id, db.Connection, db.Name);
            LogManager.Instance.Initialize(new LogFormatter(), new List<ILogWriter> { DependencyConfig.Resolve<ILogWriter>("common") }, new List<ILogFilter>());
        }

        /// <summary>Runs SQL in a database (@u: the value given); returns the first value.</summary>
        public static object Sql(string database, string sql, string userName = null)
        {
            using var connection = new NpgsqlConnection(string.Format(Postgres, database));
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            if (userName != null) command.Parameters.AddWithValue("u", userName);
            return command.ExecuteScalar();
        }

        /// <summary>
        /// A contact of the template tenant (its user and CRM contact rows, as the tenant's apps make
        /// them) registers for login: POST Account/RegisterUser under its EllanoId. Returns its e-mail.
        /// </summary>
        public async Task<string> RegisterUserAsync(string password)
        {
            var tenantId = Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants"));
            var tenantDb = new NpgsqlConnectionStringBuilder((string)Sql(CommonDb, $"select rdbconstr from ellanocommon_tenants where tenantid = {tenantId}")).Database;
            var ellanoId = Guid.NewGuid().ToString();
            var email = "u" + ellanoId[..8] + "@tenant.example";
            Sql(tenantDb, "with u as (insert into ellanocmn_users (username, emailaddress, ellanoid, defaulttenantid, statusid, tenantid) " +
                $"values ('Test User', @u, '{ellanoId}', {tenantId}, 1, {tenantId}) returning userid, username) " +
                "insert into galmeliocrm_contacts (contactid, contactname) select userid, username from u", email);
            var response = await Anonymous().PostAsJsonAsync("Account/RegisterUser", new
            {
                UserName = ellanoId, Email = email, Password = password, FirstName = "Test", LastName = "User", TenantId = tenantId,
                ContactNumber = "9" + Random.Shared.NextInt64(100000000, 999999999),
            });
            var body = await response.Content.ReadAsStringAsync();
            using var json = JsonDocument.Parse(body);
            if (json.RootElement.GetProperty("status").GetInt32() != 0)
                throw new InvalidOperationException("Registration failed: " + body);
            return email;
        }

        public HttpClient Anonymous()
        {
            Restore();
            return CreateClient();
        }

        /// <summary>
        /// Logs in as the admin (POST Account/ValidateAndLogin) and returns a client that sends the
        /// session id as "Authorization: Bearer &lt;id&gt;".
        /// </summary>
        public async Task<HttpClient> LoginAsAdminAsync() => await LoginAsync(AdminUserName, AdminPassword);

        public async Task<HttpClient> LoginAsync(string userName, string password)
        {
            var client = Anonymous();
            var response = await client.PostAsJsonAsync("Account/ValidateAndLogin", new { UserName = userName, Password = password });
            var body = await response.Content.ReadAsStringAsync();
            using var json = JsonDocument.Parse(body);
            var session = json.RootElement.EnumerateObject().FirstOrDefault(p => p.Name.Equals("currentSession", StringComparison.OrdinalIgnoreCase)).Value;
            if (session.ValueKind != JsonValueKind.Object)
                throw new InvalidOperationException("Login failed: " + body);
            var sessionId = session.EnumerateObject().First(p => p.Name.Equals("sessionId", StringComparison.OrdinalIgnoreCase)).Value.ToString();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", sessionId);
            return client;
        }
    }

    /// <summary>
    /// Npgsql reads these switches once, at its first use; the program sets them first thing
    /// (028 Startup.ConfigureServices), so the test process sets them before any test touches it.
    /// </summary>
    internal static class NpgsqlSwitches
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Set()
        {
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            AppContext.SetSwitch("Npgsql.DisableDateTimeInfinityConversions", true);
        }
    }

    /// <summary>
    /// The program registers its object serializer first thing (050 StartupBase.MapBsonClasses); the driver
    /// keeps the first serializer it hands out, and other parts' tests use MongoDB earlier in this process.
    /// </summary>
    internal static class BsonObjectSerializer
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() => MongoDB.Bson.Serialization.BsonSerializer.TryRegisterSerializer(Ellano.Platform.Server.StartupBase.ProjectObjectSerializer);
    }

    /// <summary>The databases of the fixtures that build a tenant database of their own, named as the fixture's.</summary>
    internal static class TestDb
    {
        public static readonly string J15 = ProgramFixture.CommonDb.Replace("_common", "_j15");
        public static readonly string J9 = ProgramFixture.CommonDb.Replace("_common", "_j9");
        public static readonly string Data = ProgramFixture.CommonDb.Replace("_common", "_data");
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
