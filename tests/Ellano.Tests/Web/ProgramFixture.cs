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
    /// The program in process: its Program/Startup as written, against PostgreSQL and the MongoDB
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

        /// <summary>The admin the bootstrap creates (CommonManager.CreateTemplateDBAsync), with the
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

        /// <summary>Runs SQL in a database with the named values (@name); returns the first value.</summary>
        public static object Sql(string database, string sql, params (string Name, object Value)[] values)
        {
            using var connection = new NpgsqlConnection(string.Format(Postgres, database));
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var (name, value) in values) command.Parameters.AddWithValue(name, value);
            return command.ExecuteScalar();
        }

        /// <summary>A tenant's database; by default the template tenant's (the first, the admin's).</summary>
        public static string TenantDb(long tenantId = 0) => new NpgsqlConnectionStringBuilder((string)Sql(CommonDb,
            "select rdbconstr from ellanocommon_tenants where tenantid = @t or @t = 0 order by tenantid limit 1", ("t", tenantId))).Database;

        /// <summary>Runs SQL in the template tenant's database.</summary>
        public static object TenantSql(string sql, params (string Name, object Value)[] values) => Sql(TenantDb(), sql, values);

        /// <summary>The template tenant's admin, for calls no route makes.</summary>
        public static Ellano.Security.Principal.AppIdentity Admin() => new Ellano.Security.Principal.AppIdentity("admin", 1) { TenantId = Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants")) };

        /// <summary>
        /// A user of the template tenant with its CRM contact, e-mail and number, as the tenant's apps
        /// make them (no route does); its user id.
        /// </summary>
        public static long Contact(string ellanoId, string email, string phone = null) => Convert.ToInt64(TenantSql(
            "with u as (insert into ellanocmn_users (username, emailaddress, phonenumber, ellanoid, defaulttenantid, statusid, tenantid) " +
            "values ('Test User', @e, @p, @id, @t, 1, @t) returning userid, username), " +
            "c as (insert into galmeliocrm_contacts (contactid, contactname) select userid, username from u returning contactid), " +
            "m as (insert into galmeliocrm_contactemails (contactid, emailaddress) select contactid, @e from c) " +
            "insert into galmeliocrm_contactnumbers (contactid, phonenumber) select contactid, @p from c returning contactid",
            ("e", email), ("p", phone ?? "9" + Random.Shared.NextInt64(100000000, 999999999)), ("id", ellanoId),
            ("t", Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants")))));

        /// <summary>
        /// A contact of the template tenant registers for login: POST Account/RegisterUser under its
        /// EllanoId. Returns its e-mail.
        /// </summary>
        public async Task<string> RegisterUserAsync(string password)
        {
            var ellanoId = Guid.NewGuid().ToString();
            var email = "u" + ellanoId[..8] + "@tenant.example";
            Contact(ellanoId, email);
            var registered = await Json(await Anonymous().PostAsJsonAsync("Account/RegisterUser", new
            {
                UserName = ellanoId, Email = email, Password = password, FirstName = "Test", LastName = "User",
                TenantId = Convert.ToInt64(Sql(CommonDb, "select min(tenantid) from ellanocommon_tenants")),
                ContactNumber = "9" + Random.Shared.NextInt64(100000000, 999999999),
            }));
            Assert.True(registered.GetProperty("status").GetInt32() == 0, registered.ToString());
            return email;
        }

        /// <summary>A role of the tenant, saved on the roles screen's route (roles/saverole).</summary>
        public static async Task<long> NewRoleAsync(HttpClient admin)
        {
            await RefreshAsync(admin, "Ellano.Platform.Membership.Managers.IdentityManager");
            var name = "Role " + Guid.NewGuid().ToString()[..8];
            return (await PostAsync(admin, "ellano/platform/roles/saverole", new { RoleName = name, Description = name, InternalRoleId = 7 })).GetProperty("RoleId").GetInt64();
        }

        /// <summary>A user registered into the tenant, in the given roles, logged in.</summary>
        public async Task<HttpClient> UserAsync(params long[] roles)
        {
            const string password = "Ellano@User1";
            var email = await RegisterUserAsync(password);
            foreach (var role in roles)
                TenantSql("insert into ellanopermissions_userroles (userid, roleid, statusid) select userid, @r, 1 from ellanocmn_users where emailaddress = @e", ("r", role), ("e", email));
            return await LoginAsync(email, password);
        }

        /// <summary>Fills the tenant's data API registry from the named managers (POST DataApi/RefreshDataApis/{type}), asserting each registers all its methods.</summary>
        public static async Task RefreshAsync(HttpClient client, params string[] managers)
        {
            foreach (var manager in managers)
            {
                var refresh = await Json(await client.PostAsync("DataApi/RefreshDataApis/" + Uri.EscapeDataString(manager + ", Ellano.Web.Server"), null));
                Assert.True(refresh.GetProperty("status").GetInt32() == 0, refresh.ToString());
            }
        }

        /// <summary>The admin's client, with the named managers' data APIs refreshed.</summary>
        public async Task<HttpClient> RefreshedAsync(params string[] managers)
        {
            var client = await LoginAsAdminAsync();
            await RefreshAsync(client, managers);
            return client;
        }

        /// <summary>A response's JSON body.</summary>
        public static async Task<JsonElement> Json(HttpResponseMessage response) => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        /// <summary>An answer's result, asserting success; the generic route gives it as JSON text, parsed here.</summary>
        public static JsonElement Result(JsonElement response)
        {
            Assert.True(response.GetProperty("status").GetInt32() == 0, response.ToString());
            var result = response.GetProperty("result");
            return result.ValueKind == JsonValueKind.String && result.GetString() != "" ? JsonDocument.Parse(result.GetString()).RootElement : result;
        }

        /// <summary>GETs apis/v4/{path}; its result, asserting success.</summary>
        public static async Task<JsonElement> GetAsync(HttpClient client, string path) => Result(await Json(await client.GetAsync("apis/v4/" + path)));

        /// <summary>POSTs the body to apis/v4/{path}; its result, asserting success, or else the answer.</summary>
        public static async Task<JsonElement> PostAsync(HttpClient client, string path, object body, bool succeeds = true)
        {
            var response = await Json(await client.PostAsJsonAsync("apis/v4/" + path, body));
            return succeeds ? Result(response) : response;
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
    /// (Startup.ConfigureServices), so the test process sets them before any test touches it.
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
    /// The program registers its object serializer first thing (StartupBase.MapBsonClasses); the driver
    /// keeps the first serializer it hands out, and other tests use MongoDB earlier in this process.
    /// </summary>
    internal static class BsonObjectSerializer
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() => MongoDB.Bson.Serialization.BsonSerializer.TryRegisterSerializer(Ellano.Platform.Server.StartupBase.ProjectObjectSerializer);
    }

    /// <summary>The databases of the fixtures that build a tenant database of their own, named as the fixture's.</summary>
    internal static class TestDb
    {
        public static readonly string Workflow = ProgramFixture.CommonDb.Replace("_common", "_workflow");
        public static readonly string Tenant = ProgramFixture.CommonDb.Replace("_common", "_tenant");
        public static readonly string Data = ProgramFixture.CommonDb.Replace("_common", "_data");
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
