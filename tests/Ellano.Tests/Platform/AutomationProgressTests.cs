/*
 * Builds one tenant database for the workflow tests and checks the automation progress manager
 * against it. The collection fixture makes it once from the tenant script and fills it with app 5,
 * workflow 1 grouping that app, and three to-dos. All four tests share that database and its rows,
 * so changes made by one test, such as a status or an open count, stay for the others. The manager
 * is resolved from the container; the action provider is created by its type name.
 */
using System.Dynamic;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.AutomationUtilities.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Security.Principal;
using Ellano.Tests.Web;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Platform
{
    /// <summary>
    /// A tenant database (tenant 90015, apart from the ids the program gives its tenants: the database registry is the test process's) made from the tenant script, with an app
    /// and a workflow of three to-dos: one whose query finds rows, one whose query finds none, and an open task.
    /// </summary>
    public class WorkflowFixture
    {
        public WorkflowFixture()
        {
            // Recreates the database from the template and registers it as tenant 90015 with the
            // data layer in the container.
            TenantFixture.TenantDatabase(TestDb.Workflow, "90015");
            // To-do 1 selects from the table that gets app 5, so it finds a row. To-do 2 selects
            // from the contacts table, which is left with no rows here. To-do 3 has no query and
            // is the open task. "index" is quoted because it is an SQL keyword.
            Sql(TestDb.Workflow, @"insert into ellano_installedapps (installedappid, apptitle, statusid) values (5, 'Leads', 0);
                insert into ellanoautomationutilities_workflows (workflowid, name, appgroup, statusid) values (1, 'Onboarding', '5', 1);
                insert into ellanoautomationutilities_progesstodos (todoid, workflowid, name, query, ""index"", taskopen, todoopencount)
                    values (1, 1, 'has apps', 'select 1 from ellano_installedapps', 1, false, 0),
                           (2, 1, 'has contacts', 'select 1 from galmeliocrm_contacts', 2, false, 0),
                           (3, 1, 'opened task', null, 3, true, 0);");
            // Register runs after TenantDatabase has put the data layer into the container.
            DependencyConfig.Register();
        }

        public static AppIdentity Identity() => new AppIdentity("tester", 1) { TenantId = 90015, IsAdmin = true };

        /// <summary>
        /// Fills an ExpandoObject from name/value pairs, in the shape the manager and provider take
        /// as a request; a repeated name keeps its last value.
        /// </summary>
        public static ExpandoObject Obj(params (string, object)[] values)
        {
            var obj = new ExpandoObject();
            foreach (var (key, value) in values) ((IDictionary<string, object>)obj)[key] = value;
            return obj;
        }
    }

    /// <summary>
    /// Every test class in the "Workflow" collection gets the same WorkflowFixture, so the database
    /// is made only once.
    /// </summary>
    [CollectionDefinition("Workflow")]
    public class WorkflowCollection : ICollectionFixture<WorkflowFixture> { }

    [Collection("Workflow")]
    public class AutomationProgressTests
    {
        // The generic route calls the registered manager's attributed methods, some of them outside the interface.
        private readonly AutomationProgressManager _progress = (AutomationProgressManager)DependencyConfig.Resolve<IAutomationProgressManager>();

        [Fact]
        public async Task WorkflowProgressCountsToDosWhoseQueryFindsRows()
        {
            var details = (await _progress.GetWorkFlowToDosDetailsAsync(SelectRequest.NewRequest(WorkflowFixture.Identity()), 1)).Result;

            // Only to-do 1 counts as completed, because its query finds a row.
            Assert.Equal(new[] { "has apps" }, ((List<Ellano.Platform.AutomationUtilities.Infos.AutomationToDo>)details["completedTodos"]).Select(t => t.Name));
            // One completed to-do of three gives 100/3, about 33.33 %, and the comparison is to 10
            // decimal places.
            Assert.Equal(100m / 3, (decimal)details["percentage"], 10);
        }

        [Fact]
        public async Task OpenCountChangesOnlyForOpenTaskToDos()
        {
            var request = ActionRequest.NewRequest(WorkflowFixture.Identity());
            Assert.Equal(ResponseStatus.Success, (await _progress.UpdateToDoOpenCountAsync(request, 3, true)).Status);
            Assert.Equal(1, Sql(TestDb.Workflow, "select todoopencount from ellanoautomationutilities_progesstodos where todoid = 3"));
            // To-do 1 is not an open task, so the manager refuses it with this message.
            Assert.Equal("Work Flow ToDo is not Open Task Type", (await _progress.UpdateToDoOpenCountAsync(request, 1, true)).Message);
        }

        [Fact]
        public async Task AnEmptyWorkflowListDeactivatesEveryWorkflowThatIsNotPreActive()
        {
            // Workflow 2 starts at status 1 and has no app group.
            Sql(TestDb.Workflow, "insert into ellanoautomationutilities_workflows (workflowid, name, statusid) values (2, 'Follow-up', 1)");

            // "workflowids" is a JSON array given as a string; here it is empty.
            var response = await _progress.UpdateWorkFlowsStatusAsync(ActionRequest.NewRequest(WorkflowFixture.Identity()), WorkflowFixture.Obj(("workflowids", "[]")));

            Assert.Equal(ResponseStatus.Success, response.Status);
            Assert.Equal(2, Sql(TestDb.Workflow, "select statusid from ellanoautomationutilities_workflows where workflowid = 2"));
        }

        [Fact]
        public async Task WorkflowActionSwitchesTheWorkflowAndItsAppGroups()
        {
            // ReflectionHelper creates the provider from its full type name as an
            // IFormActionProvider.
            var provider = new ReflectionHelper().Create<IFormActionProvider>("Ellano.Platform.AutomationUtilities.Providers.ActionProviders.WorkFlowAutomationActionProvider");
            // The keys are those the provider is given in this test: app group 5, empty dashboard
            // and report groups, and workflow 1.
            var obj = WorkflowFixture.Obj(("appgroup", "5"), ("dashboardgroup", ""), ("reportgroup", ""), ("workflowid", "1"));
            var response = await provider.ExecuteAsync(ActionRequest.NewRequest(WorkflowFixture.Identity()), new FormActionProviderObject { RequestObject = obj });

            // The result's PkValue is expected to be the workflow id, 1.
            Assert.Equal((ResponseStatus.Success, 1L), (response.Status, response.Result.PkValue));
            // Workflow 1 goes from status 1 to 2, and app 5 in its app group goes from 0 to 1.
            Assert.Equal(2, Sql(TestDb.Workflow, "select statusid from ellanoautomationutilities_workflows where workflowid = 1"));
            Assert.Equal(1, Sql(TestDb.Workflow, "select statusid from ellano_installedapps where installedappid = 5"));
        }
    }
}
