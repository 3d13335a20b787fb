using System.Net.Http.Json;
using System.Text.Json;
using Npgsql;
using Xunit;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// 024 Themes through the generic route: themes, favorites, dashboards, portlets and widgets.
    /// </summary>
    [Collection("Program")]
    public class DashboardTests
    {
        private const string Api = "apis/v4/ellano/platform/";
        private const string Password = "Ellano@User1";
        private readonly ProgramFixture _program;

        public DashboardTests(ProgramFixture program) => _program = program;

        private static async Task<JsonElement> JsonAsync(HttpResponseMessage response) =>
            JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

        /// <summary>The call's result (JSON text on the generic route), asserting success.</summary>
        private static async Task<JsonElement> ResultAsync(Task<HttpResponseMessage> call)
        {
            var json = await JsonAsync(await call);
            Assert.True(json.GetProperty("status").GetInt32() == 0, json.ToString());
            var result = json.GetProperty("result");
            return result.ValueKind == JsonValueKind.String && result.GetString() != "" ? JsonDocument.Parse(result.GetString()).RootElement : result;
        }

        private static Task<JsonElement> GetAsync(HttpClient client, string path) => ResultAsync(client.GetAsync(Api + path));

        private static Task<JsonElement> PostAsync(HttpClient client, string path, object body) => ResultAsync(client.PostAsJsonAsync(Api + path, body));

        private async Task<HttpClient> AdminAsync(params string[] managers)
        {
            var client = await _program.LoginAsAdminAsync();
            foreach (var manager in managers)
                await ResultAsync(client.PostAsync("DataApi/RefreshDataApis/"
                    + Uri.EscapeDataString("Ellano.Platform.Themes.Managers." + manager + ", Ellano.Web.Server"), null));
            return client;
        }

        private static string TenantDb()
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, ProgramFixture.CommonDb));
            connection.Open();
            using var command = new NpgsqlCommand("select rdbconstr from ellanocommon_tenants order by tenantid limit 1", connection);
            return new NpgsqlConnectionStringBuilder((string)command.ExecuteScalar()).Database;
        }

        private static object Sql(string sql, params (string Name, object Value)[] parameters)
        {
            using var connection = new NpgsqlConnection(string.Format(ProgramFixture.Postgres, TenantDb()));
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
            return command.ExecuteScalar();
        }

        /// <summary>A role of the tenant, as its role screens make it.</summary>
        private static long NewRole() => Convert.ToInt64(Sql("insert into ellanopermissions_roles (rolename, statusid) values (@n, 1) returning roleid",
            ("n", "Role " + Guid.NewGuid().ToString()[..8])));

        /// <summary>
        /// A user registered into the tenant (as AccountTests does it), in the given roles, logged in.
        /// </summary>
        private async Task<HttpClient> UserAsync(params long[] roles)
        {
            var tenantId = Convert.ToInt64(Sql("select min(tenantid) from ellanocmn_users where tenantid <> 0"));
            var ellanoId = Guid.NewGuid().ToString();
            var email = "u" + ellanoId[..8] + "@tenant.example";
            var userId = Convert.ToInt64(Sql("with u as (insert into ellanocmn_users (username, emailaddress, ellanoid, defaulttenantid, statusid, tenantid) " +
                "values ('Test User', @e, @id, @t, 1, @t) returning userid, username) " +
                "insert into galmeliocrm_contacts (contactid, contactname) select userid, username from u returning contactid",
                ("e", email), ("id", ellanoId), ("t", tenantId)));
            foreach (var role in roles)
                Sql("insert into ellanopermissions_userroles (userid, roleid, statusid) values (@u, @r, 1)", ("u", userId), ("r", role));
            await ResultAsync(_program.Anonymous().PostAsJsonAsync("Account/RegisterUser", new
            {
                UserName = ellanoId, Email = email, Password, FirstName = "Test", LastName = "User", TenantId = tenantId,
                ContactNumber = "9" + Random.Shared.NextInt64(100000000, 999999999),
            }));
            var client = await _program.LoginAsync(email, Password);
            return client;
        }

        private static bool Has(JsonElement list, string property, string value) =>
            list.ValueKind == JsonValueKind.Array && list.EnumerateArray().Any(e => e.GetProperty(property).ToString() == value);

        [Fact]
        public async Task AFavoriteIsSavedAndReadBackByItsTypeAndRefId()
        {
            var client = await AdminAsync("FavoriteManager");

            await PostAsync(client, "themes/savefavorite", new { TypeId = 3, RefId = 41 });
            var favorite = await GetAsync(client, "themes/getfavoritebytypeidandrefid/typeid/3/refid/41");
            var mine = await GetAsync(client, "themes/getmyfavorites");

            Assert.Equal(41, favorite.GetProperty("RefId").GetInt64());
            Assert.True(Has(mine, "RefId", "41"), mine.ToString());
        }

        [Fact]
        public async Task ADashboardForARoleIsSeenByItsUsersAndNotByOthers()
        {
            var admin = await AdminAsync("DashboardManager");
            var role = NewRole();
            var name = "Pipeline " + role;

            var group = await PostAsync(admin, "dashboards/savedashboardgroup", new { DashboardGroupName = "Sales " + role, ViewRoles = new long[0], ExcludeRoles = new long[0], Dashboards = new long[0] });
            await PostAsync(admin, "dashboards/save", new { DashboardName = name, DashboardGroupId = group.GetProperty("DashboardGroupId").GetInt64(), ViewRoles = new[] { role }, ExcludeRoles = new long[0] });

            Assert.True(Has(await GetAsync(await UserAsync(role), "dashboards/get"), "DashboardName", name));
            Assert.False(Has(await GetAsync(await UserAsync(), "dashboards/get"), "DashboardName", name));
        }

        [Fact]
        public async Task ADashboardIsSavedInATenantThatHoldsAnAppsFirstVersion()
        {
            var admin = await AdminAsync("DashboardManager");
            Sql("insert into ellanoapps_versions (versionno, appuniqueid, providertype) values ('0.1', @u, 'App')", ("u", "App_" + Guid.NewGuid()));
            var group = await PostAsync(admin, "dashboards/savedashboardgroup", new { DashboardGroupName = "Ops " + Guid.NewGuid(), ViewRoles = new long[0], ExcludeRoles = new long[0], Dashboards = new long[0] });
            var name = "Board " + Guid.NewGuid();

            await PostAsync(admin, "dashboards/save", new { DashboardName = name, DashboardGroupId = group.GetProperty("DashboardGroupId").GetInt64(), ViewRoles = new long[0], ExcludeRoles = new long[0] });

            Assert.Equal("0.1", Sql("select v.versionno from ellanoapps_versions v join ellano_portlets p on p.versionguid = v.appuniqueid where p.portletname = @n", ("n", name)));
        }

        [Fact]
        public async Task ADashboardGroupsRoleSavedAgainIsUpdated()
        {
            var admin = await AdminAsync("DashboardManager");
            var role = NewRole();
            var group = (await PostAsync(admin, "dashboards/savedashboardgroup", new { DashboardGroupName = "Team " + role, ViewRoles = new long[0], ExcludeRoles = new long[0], Dashboards = new long[0] })).GetProperty("DashboardGroupId").GetInt64();

            await PostAsync(admin, "dashboards/savedashboardgrouprole", new { DashboardGroupId = group, RoleId = role, IsExclude = false });
            await PostAsync(admin, "dashboards/savedashboardgrouprole", new { DashboardGroupId = group, RoleId = role, IsExclude = true });

            Assert.Equal("1 true", Sql("select count(*) || ' ' || bool_and(isexclude) from ellano_portletgrouproles where portletgroupid = @g and roleid = @r", ("g", group), ("r", role)));
        }

        /// <summary>
        /// A KPI widget on a portlet for a role: its users get it in their layout, with the value of
        /// its report; others get no portlet. The KPI widget layout, the data list and the report are
        /// rows of the tenant, as the layout refresh and the report builder make them.
        /// </summary>
        [Fact]
        public async Task AKpiWidgetOnAPortletForARoleIsInItsUsersLayoutWithItsValue()
        {
            var admin = await AdminAsync("PortletManager", "LayoutManager");
            var role = NewRole();
            var app = 9000 + role;
            var layout = Sql("insert into ellano_widgetlayouts (widgetlayoutname, uniquename, widgetlayouttypeid, statusid) values ('KPI', 'Ellano_KPIWidgetLayout', 2, 1) returning widgetlayoutid");
            var dataList = Sql("insert into ellanodatasources_datalists (datalistname, querystring, statusid) values ('Roles', 'select count(*) as total from ellanopermissions_roles', 1) returning datalistid");
            var report = Sql("insert into ellanoanalytics_reports (reportname, datalistid, uniqueid, statusid) values ('Roles', @d, @u, 1) returning reportid", ("d", dataList), ("u", "roles_" + role));

            var portlet = await PostAsync(admin, "portlets/saveportlet", new { PortletName = "Board " + role, InstalledAppId = app, ViewAllStages = true, ViewRoles = new[] { role }, ExcludeRoles = new long[0] });
            var widget = await PostAsync(admin, "widgets/savewidget", new { WidgetName = "Roles", UniqueId = "roles_" + role, WidgetLayoutId = layout, ReportId = report, ViewAllStages = true, Data = new object[] { new { Color = "red" } } });
            var widgetId = widget.GetProperty("WidgetId").GetInt64();
            await PostAsync(admin, "widgets/saveportletwidget", new { PortletId = portlet.GetProperty("PortletId").GetInt64(), WidgetId = widgetId });
            var user = await UserAsync(role);

            var mine = await GetAsync(user, $"themes/getdefaultappsstructwidgets/installedappid/{app}/stageid/0/activeportletid/0");
            var value = await PostAsync(user, "widgets/kpiwidget", new { WidgetId = widgetId, InputParameters = new object[0] });
            var others = await GetAsync(await UserAsync(), $"themes/getdefaultappsstructwidgets/installedappid/{app}/stageid/0/activeportletid/0");

            Assert.True(Has(mine.GetProperty("portletwidget"), "WidgetId", widgetId.ToString()), mine.ToString());
            Assert.Contains("\"total\":", value.GetProperty("Data").GetString());
            Assert.Equal(JsonValueKind.Null, others.GetProperty("portletwidget").ValueKind);
        }

        [Fact]
        public async Task RefreshingTheWidgetsWritesTheWidgetProvidersWidgets()
        {
            var client = await AdminAsync("LayoutManager");
            var uniqueId = new Ellano.Platform.Providers.WidgetProviders.DocTypeWidgetProvider().UniqueKey.ToString();

            await PostAsync(client, "widgets/refreshwidgets", new { });
            var widget = await GetAsync(client, "widgets/getwidgetbyunique/UniqueId/" + Uri.EscapeDataString(uniqueId));

            Assert.Equal("Doc Types", widget.GetProperty("WidgetName").GetString());
        }

        [Fact]
        public async Task TheLayoutsAreListedWithTheLayoutBuilderInfo()
        {
            var client = await AdminAsync("ThemeManager");
            var name = "Side " + Guid.NewGuid().ToString()[..8];
            Sql("insert into ellanothemes_layouts (layoutname, layoutindex) values (@n, 2)", ("n", name));

            var layouts = await GetAsync(client, "themes/getlayoutdetails");
            var builder = await GetAsync(client, "themes/getlayoutbuilderinfo/companyid/0/roleid/0");

            Assert.True(Has(layouts, "LayoutName", name), layouts.ToString());
            Assert.True(Has(builder.GetProperty("layouts"), "LayoutName", name), builder.ToString());
        }

        /// <summary>
        /// A walkthrough's element and a menu's navigation item, rows of the tenant as its seeds make
        /// them (no route writes them), are read back.
        /// </summary>
        [Fact]
        public async Task AWalkthroughElementAndANavigationItemAreReadBack()
        {
            var client = await AdminAsync("WalkThroughManager", "ThemeManager");
            var title = "Step " + Guid.NewGuid().ToString()[..8];
            Sql("insert into ellano_walkthrough_elements (walkthroughid, title, element, position) values (@w, @t, '#menu', 'left')",
                ("w", Random.Shared.NextInt64(1000, 999999)), ("t", title));
            var navigation = Sql("insert into ellano_navigation (navigationname, navigationtypeid) values ('Main', 1) returning navigationid");
            var group = Sql("insert into ellano_navigationgroups (navigationgroupname, navigationid, statusid) values ('Work', @n, 1) returning navigationgroupid", ("n", navigation));
            Sql("insert into ellano_navigationitems (navigationgroupid, itemtypeid, itemname, statusid) values (@g, @n, @t, 1)", ("g", group), ("n", navigation), ("t", title));

            var elements = await GetAsync(client, "themes/getwalkthroughelement/loginid/0");
            var items = await GetAsync(client, $"themes/getnavitems/navigationgroupid/{group}/isfooter/false");

            Assert.Contains(title, elements.ToString());
            Assert.True(Has(items, "NavigationItemName", title), items.ToString());
        }

        [Fact]
        public async Task ABackgroundImageIsSavedWithItsFileAsTheThumbnail()
        {
            var client = await AdminAsync("ThemeManager");
            var bytes = Guid.NewGuid().ToByteArray();

            var image = await PostAsync(client, "themes/savebackgroundimage", new { FileData = new { FileName = "sky.png", FileType = "png", FileData = Convert.ToBase64String(bytes) } });
            var thumbnail = image.GetProperty("Thumbnail").GetString();

            Assert.Equal(bytes, await client.GetByteArrayAsync("/" + thumbnail));
        }

        /// <summary>
        /// A user's theme (layout, details view and display mode) is saved and is then his current
        /// theme. The layout and details view are rows of the tenant, as its theme seeds make them.
        /// </summary>
        [Fact]
        public async Task AUserThemeIsSavedAndReadBackAsTheCurrentTheme()
        {
            var client = await AdminAsync("ThemeManager");
            var layout = Sql("insert into ellanothemes_layouts (layoutname, layoutindex) values ('Top', 1) returning layoutid");
            var view = Sql("insert into ellanothemes_detailsviews (detailsviewname, detailsviewindex) values ('Tabs', 1) returning detailsviewid");

            var mode = await PostAsync(client, "themes/savedisplaymode", new { DisplayModeName = "Dark", PrimaryColor = "#101010" });
            var saved = await PostAsync(client, "themes/saveusertheme", new { LayoutId = layout, DetailsViewId = view, DisplayModeId = mode.GetProperty("DisplayModeId").GetInt64() });
            var current = await PostAsync(client, "themes/savetheme", new { IsStructEnable = true, DisplayModes = new object[0], LayoutSettings = new object[0] });

            Assert.Equal(saved.GetProperty("ThemeId").GetInt64(), current.GetProperty("ThemeId").GetInt64());
            Assert.Equal("#101010", current.GetProperty("PrimaryColor").GetString());
        }
    }
}
