using System.Dynamic;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.AutomationUtilities.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Security.Principal;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Galmelio
{
    /// <summary>
    /// A tenant database (tenant 90015, apart from the ids the program gives its tenants: the database registry is the test process's) made from the tenant script, with a host employee, the (seeded)
    /// visitors app and three visitors.
    /// </summary>
    public class VisitorFixture
    {
        private const string Server = "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres;";

        public VisitorFixture()
        {
            var conn = Server + $"Database={Ellano.Tests.Web.TestDb.J15}";
            using (var pg = new NpgsqlConnection(Server + "Database=postgres"))
            {
                pg.Open();
                new NpgsqlCommand($"drop database if exists {Ellano.Tests.Web.TestDb.J15} with (force); create database {Ellano.Tests.Web.TestDb.J15}", pg).ExecuteNonQuery();
            }
            using (var db = new NpgsqlConnection(conn))
            {
                db.Open();
                new NpgsqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DBScript", "TemplateDB.sql")), db).ExecuteNonQuery();
                // The visitors app (seeded by the script) is the workflow's app group, inactive until the workflow switches it.
                new NpgsqlCommand(@"insert into galmeliocrm_employees (employeeid, firstname, lastname) values (1, 'Ann', 'Lee');
                    insert into galmeliocrm_visitors (visitorid, fullname, mobilenumber, code, employeeid, purposeofvisit, title)
                        values (1, 'Bob Day', '9000000001', 'V-IN', 1, 2, 1), (2, 'Cy Fox', '9000000002', 'V-OUT', 1, 4, 2),
                               (3, 'Di Gray', '9000000003', 'V-NEW', 1, 1, 2);
                    insert into galmeliocommunications_templateproviders (templateproviderid, systemname) values (1, 'Galmelio_Extension_CRM_CRM_TemplateProvider_Visitors');
                    insert into galmeliocommunications_templates (templateid, templateproviderid, templatetext) values (1, 1, '<p>{{fullname}} meets {{HostName}}: {{purposeofvisit}} %28{{code}}%29</p>');
                    update ellano_installedapps set statusid = 0 where uniqueid = '" + VisitorsApp + @"';
                    insert into ellanoautomationutilities_workflows (workflowid, name, appgroup, statusid)
                        select 1, 'Onboarding', installedappid::text, 1 from ellano_installedapps where uniqueid = '" + VisitorsApp + @"';
                    insert into ellanoautomationutilities_progesstodos (todoid, workflowid, name, query, ""index"", taskopen, todoopencount)
                        values (1, 1, 'has visitors', 'select 1 from galmeliocrm_visitors', 1, false, 0),
                               (2, 1, 'has contacts', 'select 1 from galmeliocrm_contacts', 2, false, 0),
                               (3, 1, 'opened task', null, 3, true, 0);", db).ExecuteNonQuery();
            }
            DbRegistry.RegisterDatabase("90015", conn, Ellano.Tests.Web.TestDb.J15);
            var container = DependencyConfig.GetContainer();
            container.RegisterType<IRepository, Repository>();
            container.RegisterType<IRepository, NsDbRepository>("NsDbRepository");
            container.RegisterType<IDbContext, Ellano.Data.DbProviders.PgSqlDbProvider.DbContext>();
            container.RegisterType<INsDbContext, Ellano.Data.DbProviders.MongoDbProvider.DbContext>();
            DependencyConfig.Register();
        }

        public const string VisitorsApp = "Galmelio_Extension_CRM_CRM_App_Visitors";

        public static AppIdentity Identity() => new AppIdentity("tester", 1) { TenantId = 90015, IsAdmin = true };

        public static object Scalar(string sql)
        {
            using var db = new NpgsqlConnection(Server + $"Database={Ellano.Tests.Web.TestDb.J15}");
            db.Open();
            return new NpgsqlCommand(sql, db).ExecuteScalar();
        }

        public static ExpandoObject Obj(params (string, object)[] values)
        {
            var obj = new ExpandoObject();
            foreach (var (key, value) in values) ((IDictionary<string, object>)obj)[key] = value;
            return obj;
        }
    }

    [CollectionDefinition("j15")]
    public class VisitorCollection : ICollectionFixture<VisitorFixture> { }

    [Collection("j15")]
    public class AutomationProgressTests
    {
        // The generic route calls the registered manager's attributed methods, some of them outside the interface.
        private readonly AutomationProgressManager _progress = (AutomationProgressManager)DependencyConfig.Resolve<IAutomationProgressManager>();

        [Fact]
        public async Task WorkflowProgressCountsToDosWhoseQueryFindsRows()
        {
            var details = (await _progress.GetWorkFlowToDosDetailsAsync(SelectRequest.NewRequest(VisitorFixture.Identity()), 1)).Result;

            Assert.Equal(new[] { "has visitors" }, ((List<Ellano.Platform.AutomationUtilities.Infos.AutomationToDo>)details["completedTodos"]).Select(t => t.Name));
            Assert.Equal(100m / 3, (decimal)details["percentage"], 10);
        }

        [Fact]
        public async Task OpenCountChangesOnlyForOpenTaskToDos()
        {
            var request = ActionRequest.NewRequest(VisitorFixture.Identity());
            Assert.Equal(ResponseStatus.Success, (await _progress.UpdateToDoOpenCountAsync(request, 3, true)).Status);
            Assert.Equal(1, VisitorFixture.Scalar("select todoopencount from ellanoautomationutilities_progesstodos where todoid = 3"));
            Assert.Equal("Work Flow ToDo is not Open Task Type", (await _progress.UpdateToDoOpenCountAsync(request, 1, true)).Message);
        }

        [Fact]
        public async Task WorkflowActionSwitchesTheWorkflowAndItsAppGroups()
        {
            var provider = new ReflectionHelper().Create<IFormActionProvider>("Ellano.Platform.AutomationUtilities.Providers.ActionProviders.WorkFlowAutomationActionProvider");
            var app = VisitorFixture.Scalar($"select installedappid from ellano_installedapps where uniqueid = '{VisitorFixture.VisitorsApp}'");
            var obj = VisitorFixture.Obj(("appgroup", app.ToString()), ("dashboardgroup", ""), ("reportgroup", ""), ("workflowid", "1"));
            var response = await provider.ExecuteAsync(ActionRequest.NewRequest(VisitorFixture.Identity()), new FormActionProviderObject { RequestObject = obj });

            Assert.Equal((ResponseStatus.Success, 1L), (response.Status, response.Result.PkValue));
            Assert.Equal(2, VisitorFixture.Scalar("select statusid from ellanoautomationutilities_workflows where workflowid = 1"));
            Assert.Equal(1, VisitorFixture.Scalar($"select statusid from ellano_installedapps where installedappid = {app}"));
        }
    }
}
