/*
 * Checks the theme, dashboard, portlet, widget, walkthrough and navigation features of the
 * platform API against one running program shared through the "Program" collection. Most tests ask
 * the fixture for a client whose named managers are refreshed, then drive the feature over HTTP.
 * Rows the routes don't write are inserted straight into the tenant database with TenantSql, which
 * also reads back what the routes stored. One test bypasses HTTP and calls the layout manager
 * resolved from the dependency container. Names, roles and ids get random parts so that tests
 * sharing one database don't see each other's rows.
 */
using System.Text.Json;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Themes through the generic route: themes, favorites, dashboards, portlets and widgets.
    /// </summary>
    [Collection("Program")]
    public class DashboardTests
    {
        private const string Api = "ellano/platform/";
        private readonly ProgramFixture _program;

        public DashboardTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// Prefixes each short manager name with the themes managers namespace, so
        /// "FavoriteManager" becomes "Ellano.Platform.Themes.Managers.FavoriteManager", and
        /// refreshes those managers before handing back the client.
        /// </summary>
        private Task<HttpClient> AdminAsync(params string[] managers) => _program.RefreshedAsync(managers.Select(m => "Ellano.Platform.Themes.Managers." + m).ToArray());

        /// <summary>
        /// A list that is not a JSON array, such as the null the layout route returns when nothing
        /// is visible, counts as not containing the value. Values are compared as text, so a
        /// numeric RefId of 41 matches "41". An element without the property throws rather than
        /// being skipped.
        /// </summary>
        private static bool Has(JsonElement list, string property, string value) =>
            list.ValueKind == JsonValueKind.Array && list.EnumerateArray().Any(e => e.GetProperty(property).ToString() == value);

        [Fact]
        public async Task AFavoriteIsSavedAndReadBackByItsTypeAndRefId()
        {
            var client = await AdminAsync("FavoriteManager");

            await PostAsync(client, Api + "themes/savefavorite", new { TypeId = 3, RefId = 41 });
            // Reads the favorite back through the path route, by the same type 3 and ref 41 that
            // were saved.
            var favorite = await GetAsync(client, Api + "themes/getfavoritebytypeidandrefid/typeid/3/refid/41");
            var mine = await GetAsync(client, Api + "themes/getmyfavorites");

            Assert.Equal(41, favorite.GetProperty("RefId").GetInt64());
            Assert.True(Has(mine, "RefId", "41"), mine.ToString());
        }

        [Fact]
        public async Task ADashboardForARoleIsSeenByItsUsersAndNotByOthers()
        {
            var admin = await AdminAsync("DashboardManager");
            // A fresh role gives this run a name and a viewer that no other test shares.
            var role = await NewRoleAsync(admin);
            var name = "Pipeline " + role;

            // Dashboards belong to a group, so a group with no roles and no dashboards is made
            // first. Its returned id links the dashboard to it.
            var group = await PostAsync(admin, Api + "dashboards/savedashboardgroup", new { DashboardGroupName = "Sales " + role, ViewRoles = new long[0], ExcludeRoles = new long[0], Dashboards = new long[0] });
            await PostAsync(admin, Api + "dashboards/save", new { DashboardName = name, DashboardGroupId = group.GetProperty("DashboardGroupId").GetInt64(), ViewRoles = new[] { role }, ExcludeRoles = new long[0] });

            // A user in the role sees the dashboard, while a user the fixture makes without that
            // role does not. This shows that ViewRoles decides visibility.
            Assert.True(Has(await GetAsync(await _program.UserAsync(role), Api + "dashboards/get"), "DashboardName", name));
            Assert.False(Has(await GetAsync(await _program.UserAsync(), Api + "dashboards/get"), "DashboardName", name));
        }

        [Fact]
        public async Task ADashboardIsSavedInATenantThatHoldsAnAppsFirstVersion()
        {
            var admin = await AdminAsync("DashboardManager");
            // Puts an app's first version, "0.1", in the tenant under a random unique id before
            // the dashboard is saved.
            TenantSql("insert into ellanoapps_versions (versionno, appuniqueid, providertype) values ('0.1', @u, 'App')", ("u", "App_" + Guid.NewGuid()));
            var group = await PostAsync(admin, Api + "dashboards/savedashboardgroup", new { DashboardGroupName = "Ops " + Guid.NewGuid(), ViewRoles = new long[0], ExcludeRoles = new long[0], Dashboards = new long[0] });
            var name = "Board " + Guid.NewGuid();

            await PostAsync(admin, Api + "dashboards/save", new { DashboardName = name, DashboardGroupId = group.GetProperty("DashboardGroupId").GetInt64(), ViewRoles = new long[0], ExcludeRoles = new long[0] });

            // The join shows that the dashboard is stored as a row of ellano_portlets named after
            // it. That row's versionguid points at the version row inserted above.
            Assert.Equal("0.1", TenantSql("select v.versionno from ellanoapps_versions v join ellano_portlets p on p.versionguid = v.appuniqueid where p.portletname = @n", ("n", name)));
        }

        [Fact]
        public async Task ADashboardGroupsRoleSavedAgainIsUpdated()
        {
            var admin = await AdminAsync("DashboardManager");
            var role = await NewRoleAsync(admin);
            var group = (await PostAsync(admin, Api + "dashboards/savedashboardgroup", new { DashboardGroupName = "Team " + role, ViewRoles = new long[0], ExcludeRoles = new long[0], Dashboards = new long[0] })).GetProperty("DashboardGroupId").GetInt64();

            // The same group and role are saved twice, first as included and then as excluded.
            await PostAsync(admin, Api + "dashboards/savedashboardgrouprole", new { DashboardGroupId = group, RoleId = role, IsExclude = false });
            await PostAsync(admin, Api + "dashboards/savedashboardgrouprole", new { DashboardGroupId = group, RoleId = role, IsExclude = true });

            // The count and bool_and are joined into one string. "1 true" means a single row
            // exists and that row is excluded, so the second save updated the first row instead of
            // adding another.
            Assert.Equal("1 true", TenantSql("select count(*) || ' ' || bool_and(isexclude) from ellano_portletgrouproles where portletgroupid = @g and roleid = @r", ("g", group), ("r", role)));
        }

        /// <summary>
        /// A KPI widget on a portlet for a role: its users get it in their layout, with the value of
        /// its report; others get no portlet. The data list and the report over it are rows of the
        /// tenant, as the report builder makes them.
        /// </summary>
        [Fact]
        public async Task AKpiWidgetOnAPortletForARoleIsInItsUsersLayoutWithItsValue()
        {
            var admin = await AdminAsync("PortletManager", "LayoutManager");
            var role = await NewRoleAsync(admin);
            // The role id is new on each run, so adding it to 9000 gives this run an installed app
            // id of its own.
            var app = 9000 + role;
            // The KPI layout, as the program writes it at the start (RefreshProviders: LayoutManager.RefreshLayoutsAsync).
            var layout = (await GetAsync(admin, Api + "widgets/getwidgetlayouts")).EnumerateArray().Single(l => l.GetProperty("UniqueName").GetString() == "Ellano_KPIWidgetLayout").GetProperty("WidgetLayoutId").GetInt64();
            // The data list's query counts roles, so the KPI value is a single "total" column.
            var dataList = TenantSql("insert into ellanodatasources_datalists (datalistname, querystring, statusid) values ('Roles', 'select count(*) as total from ellanopermissions_roles', 1) returning datalistid");
            // The report's unique id matches the widget's UniqueId below, "roles_" plus the role
            // id.
            var report = TenantSql("insert into ellanoanalytics_reports (reportname, datalistid, uniqueid, statusid) values ('Roles', @d, @u, 1) returning reportid", ("d", dataList), ("u", "roles_" + role));

            // ViewAllStages together with a view role limits the portlet to that role's users in
            // every stage.
            var portlet = await PostAsync(admin, Api + "portlets/saveportlet", new { PortletName = "Board " + role, InstalledAppId = app, ViewAllStages = true, ViewRoles = new[] { role }, ExcludeRoles = new long[0] });
            var widget = await PostAsync(admin, Api + "widgets/savewidget", new { WidgetName = "Roles", UniqueId = "roles_" + role, WidgetLayoutId = layout, ReportId = report, ViewAllStages = true, Data = new object[] { new { Color = "red" } } });
            var widgetId = widget.GetProperty("WidgetId").GetInt64();
            // Linking the widget to the portlet is a separate call, and it needs both returned
            // ids.
            await PostAsync(admin, Api + "widgets/saveportletwidget", new { PortletId = portlet.GetProperty("PortletId").GetInt64(), WidgetId = widgetId });
            var user = await _program.UserAsync(role);

            // Stage 0 and active portlet 0 ask for the app's default layout, which should carry
            // the linked widget.
            var mine = await GetAsync(user, Api + $"themes/getdefaultappsstructwidgets/installedappid/{app}/stageid/0/activeportletid/0");
            // The KPI value is asked for by widget id with no input parameters. The assertion
            // below only looks for a "total" key in the Data string the route returns.
            var value = await PostAsync(user, Api + "widgets/kpiwidget", new { WidgetId = widgetId, InputParameters = new object[0] });
            var others = await GetAsync(await _program.UserAsync(), Api + $"themes/getdefaultappsstructwidgets/installedappid/{app}/stageid/0/activeportletid/0");

            Assert.True(Has(mine.GetProperty("portletwidget"), "WidgetId", widgetId.ToString()), mine.ToString());
            Assert.Contains("\"total\":", value.GetProperty("Data").GetString());
            // A user without the role gets null for portletwidget, not an empty list.
            Assert.Equal(JsonValueKind.Null, others.GetProperty("portletwidget").ValueKind);
        }

        [Fact]
        public async Task TheKpiPreviewOfAReportHoldsItsRows()
        {
            var admin = await AdminAsync("LayoutManager");
            var dataList = TenantSql("insert into ellanodatasources_datalists (datalistname, querystring, statusid) values ('Roles', 'select count(*) as total from ellanopermissions_roles', 1) returning datalistid");
            // The first eight hex characters of a new GUID keep the report's unique id apart
            // across runs.
            var report = TenantSql("insert into ellanoanalytics_reports (reportname, datalistid, uniqueid, statusid) values ('Roles', @d, @u, 1) returning reportid", ("d", dataList), ("u", "preview_" + Guid.NewGuid().ToString("N")[..8]));

            // The preview reads the report directly by its id, and no widget has to exist for it.
            var preview = await GetAsync(admin, Api + $"widgets/kpiPreviewwidget/reportid/{report}");

            Assert.Contains("\"total\":", preview.GetProperty("Data").GetString());
        }

        /// <summary>A widget's stages (GetWidgetStagesAsync, no route) are narrowed by the request's own filter.</summary>
        [Fact]
        public async Task AWidgetsStagesAreNarrowedByTheRequestsFilter()
        {
            await _program.LoginAsAdminAsync();
            // One statement inserts a widget, a portlet widget for it, and two stages. Each stage
            // is then linked to that portlet widget with status 1 for "Open" and 3 for "Closed".
            // The portlet widget id comes back from the final insert.
            var portletWidget = Convert.ToInt64(TenantSql(
                "with w as (insert into ellano_widgets (widgetname) values ('Staged') returning widgetid), " +
                "p as (insert into ellano_portletwidgets (widgetid) select widgetid from w returning portletwidgetid), " +
                "s as (insert into ellano_stages (stagename) values ('Open'), ('Closed') returning stageid, stagename) " +
                "insert into ellano_widgetstages (widget_stageid, portletwidgetid, statusid) select stageid, portletwidgetid, case when stagename = 'Open' then 1 else 3 end from s, p returning portletwidgetid"));
            var admin = Admin();
            var request = SelectRequest.NewRequest(admin);
            // The filter keeps status 1, so only the "Open" stage link should remain in the
            // result.
            request.Filter(Exp.Eq(WidgetStage.Property.StatusId.ToString(), 1));

            // The manager method is called directly with the admin's request, because no route
            // reaches it.
            var stages = await DependencyConfig.Resolve<ILayoutManager>().GetWidgetStagesAsync(request, portletWidget);

            Assert.Equal(new[] { "Open" }, stages.Result.Select(s => s.StageName));
        }

        /// <summary>Each design's default settings name the class of its own script (Js), as the start writes them.</summary>
        [Fact]
        public async Task EachWidgetDesignsDefaultSettingsNameItsScriptsClass()
        {
            await _program.LoginAsAdminAsync();

            // Collects the unique names of designs whose class name is set but whose Js does not
            // end with "." + class name + ".Instance()". Coalesce turns "no such design" into "",
            // which is the value expected.
            Assert.Equal("", TenantSql("select coalesce(string_agg(uniquename, ','), '') from ellano_widgetdesigns where defaultsettings::json->>'classname' <> '' " +
                "and js not like '%.' || (defaultsettings::json->>'classname') || '.Instance()'"));
        }

        [Fact]
        public async Task AKpiWidgetMovedToTheReportLayoutLosesItsKpiProperties()
        {
            var admin = await AdminAsync("LayoutManager");
            var layouts = await GetAsync(admin, Api + "widgets/getwidgetlayouts");
            // Looks up a layout id by unique name in the list fetched once above.
            long Layout(string name) => layouts.EnumerateArray().Single(l => l.GetProperty("UniqueName").GetString() == name).GetProperty("WidgetLayoutId").GetInt64();
            var uniqueId = "moved_" + Guid.NewGuid().ToString("N")[..8];
            // The widget is first saved on the KPI layout with Data, so it gets KPI properties.
            var widget = await PostAsync(admin, Api + "widgets/savewidget", new { WidgetName = "Moved", UniqueId = uniqueId, WidgetLayoutId = Layout("Ellano_KPIWidgetLayout"), Data = new object[] { new { Color = "red" } } });
            var widgetId = widget.GetProperty("WidgetId").GetInt64();

            // Saving again with the same WidgetId and the report layout, and without Data, moves
            // the existing widget rather than making a new one.
            await PostAsync(admin, Api + "widgets/savewidget", new { WidgetId = widgetId, WidgetName = "Moved", UniqueId = uniqueId, WidgetLayoutId = Layout("Ellano_ReportWidgetLayout") });

            // The KPI row for the widget must be gone once it is on the report layout.
            Assert.Equal(0L, TenantSql("select count(*) from ellano_kpiwidgets where widgetid = @w", ("w", widgetId)));
        }

        [Fact]
        public async Task RefreshingTheWidgetsWritesTheWidgetProvidersWidgets()
        {
            var client = await AdminAsync("LayoutManager");
            // The provider's unique key is the id its widget is written under by the refresh.
            var uniqueId = new Ellano.Platform.Providers.WidgetProviders.DocTypeWidgetProvider().UniqueKey.ToString();

            await PostAsync(client, Api + "widgets/refreshwidgets", new { });
            // The key is escaped because it is sent as a path segment.
            var widget = await GetAsync(client, Api + "widgets/getwidgetbyunique/UniqueId/" + Uri.EscapeDataString(uniqueId));

            Assert.Equal("Doc Types", widget.GetProperty("WidgetName").GetString());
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
            // NextInt64 gives a walkthrough id from 1000 up to 999998, with the upper bound
            // excluded.
            TenantSql("insert into ellano_walkthrough_elements (walkthroughid, title, element, position) values (@w, @t, '#menu', 'left')",
                ("w", Random.Shared.NextInt64(1000, 999999)), ("t", title));
            var navigation = TenantSql("insert into ellano_navigation (navigationname, navigationtypeid) values ('Main', 1) returning navigationid");
            // The group hangs under the new navigation, and the item under the group, with status
            // 1 on both.
            var group = TenantSql("insert into ellano_navigationgroups (navigationgroupname, navigationid, statusid) values ('Work', @n, 1) returning navigationgroupid", ("n", navigation));
            TenantSql("insert into ellano_navigationitems (navigationgroupid, itemtypeid, itemname, statusid) values (@g, @n, @t, 1)", ("g", group), ("n", navigation), ("t", title));

            var elements = await GetAsync(client, Api + "themes/getwalkthroughelement/loginid/0");
            // Items are read by group id, outside the footer.
            var items = await GetAsync(client, Api + $"themes/getnavitems/navigationgroupid/{group}/isfooter/false");

            // The element is only looked for as text anywhere in the response, not in any set
            // shape.
            Assert.Contains(title, elements.ToString());
            Assert.True(Has(items, "NavigationItemName", title), items.ToString());
        }

        [Fact]
        public async Task AWalkthroughTrainingSavedByItsIdIsUpdated()
        {
            var client = await AdminAsync("WalkThroughManager");
            var walkthrough = Random.Shared.NextInt64(1000, 999999);
            // A training id of 0 makes a new training, whose id is then read from the table by its
            // walkthrough.
            await PostAsync(client, Api + "themes/savewalkthrough", new { TrainingId = 0, WalkthroughId = walkthrough });
            var training = TenantSql("select trainingid from ellano_walkthrough_training where walkthroughid = @w", ("w", walkthrough));

            // Saving again with that training id and the walkthrough id plus one must update the
            // same row.
            await PostAsync(client, Api + "themes/savewalkthrough", new { TrainingId = training, WalkthroughId = walkthrough + 1 });

            Assert.Equal(walkthrough + 1, Convert.ToInt64(TenantSql("select walkthroughid from ellano_walkthrough_training where trainingid = @t", ("t", training))));
        }

        [Fact]
        public async Task ABackgroundImageIsSavedWithItsFileAsTheThumbnail()
        {
            var client = await AdminAsync("ThemeManager");
            // The sixteen bytes of a new GUID serve as file content that no other test writes.
            var bytes = Guid.NewGuid().ToByteArray();

            // The file is sent inline as Base64 inside the FileData object.
            var image = await PostAsync(client, Api + "themes/savebackgroundimage", new { FileData = new { FileName = "sky.png", FileType = "png", FileData = Convert.ToBase64String(bytes) } });
            var thumbnail = image.GetProperty("Thumbnail").GetString();

            // The thumbnail is a path relative to the site root, so "/" is put in front. The bytes
            // served must be the uploaded ones, which shows the file itself is the thumbnail.
            Assert.Equal(bytes, await client.GetByteArrayAsync("/" + thumbnail));
        }

        /// <summary>
        /// The layouts and details views every tenant holds are listed, and a user's theme (layout,
        /// details view and display mode) saved on them is then his current theme.
        /// </summary>
        [Fact]
        public async Task AUserThemeIsSavedOnTheListedLayoutAndReadBackAsTheCurrentTheme()
        {
            var client = await AdminAsync("ThemeManager");
            var layouts = await GetAsync(client, Api + "themes/getlayoutdetails");
            var builder = await GetAsync(client, Api + "themes/getlayoutbuilderinfo/companyid/0/roleid/0");
            // Every tenant is expected to hold exactly one layout named "Default", and Single
            // fails otherwise.
            var layout = layouts.EnumerateArray().Single(l => l.GetProperty("LayoutName").GetString() == "Default").GetProperty("LayoutId").GetInt64();
            var view = builder.GetProperty("detailsviews").EnumerateArray().Single(v => v.GetProperty("DetailsViewName").GetString() == "Default").GetProperty("DetailsViewId").GetInt64();

            // A new display mode with a marked primary color shows up later in the current theme.
            var mode = await PostAsync(client, Api + "themes/savedisplaymode", new { DisplayModeName = "Dark", PrimaryColor = "#101010" });
            var saved = await PostAsync(client, Api + "themes/saveusertheme", new { LayoutId = layout, DetailsViewId = view, DisplayModeId = mode.GetProperty("DisplayModeId").GetInt64() });
            // This call returns the current theme, which must be the user theme just saved.
            var current = await PostAsync(client, Api + "themes/savetheme", new { IsStructEnable = true, DisplayModes = new object[0], LayoutSettings = new object[0] });

            Assert.True(Has(builder.GetProperty("layouts"), "LayoutId", layout.ToString()), builder.ToString());
            Assert.Equal(saved.GetProperty("ThemeId").GetInt64(), current.GetProperty("ThemeId").GetInt64());
            Assert.Equal("#101010", current.GetProperty("PrimaryColor").GetString());
        }
    }
}
