/*
 * End-to-end tests for forms, their records, followers, tags, uploads, exports and Q and A
 * imports, driven through the versioned HTTP route with the JSON answers checked.
 * ImportedFormAsync sets up an app and app configuration with TenantSql, then imports a two-column
 * doc type and a form on it from XML, and returns the new form id. The record, tag,
 * unassigned-property, validation and export tests all start from a form built this way. A few
 * tests resolve IDocTypeManager or IFormManager from DependencyConfig and call them directly with
 * Admin() requests. Generated names get six hex characters of a Guid so that runs against the
 * shared tenant do not collide.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// Forms and their records, followers, tags, uploads and Q and A (FormManager, DocTypeManager,
    /// FollowerManager, TagManager, QandAManager) through the generic route.
    /// </summary>
    [Collection("Program")]
    public class FormTests
    {
        /// <summary>
        /// These tests call the HttpClient directly, so the full versioned prefix is part of every
        /// path, and the answers are read through the fixture's Json helper.
        /// </summary>
        private const string Api = "apis/v4/ellano/platform/";
        private readonly ProgramFixture _program;

        public FormTests(ProgramFixture program) => _program = program;

        [Fact]
        public async Task AFollowerOfARecordIsFoundByTheRecord()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.FollowerManager");

            // Contact 1 follows record 4242; the lookup below asks for that follow id on user 1.
            var saved = await Json(await client.PostAsJsonAsync(Api + "followers/savefollower", new { ContactIds = "1", FollowId = 4242, RefGuid = "followed-record" }));
            var found = await Json(await client.GetAsync(Api + "followers/getfollowerbyfollowid/userid/1/followid/4242"));

            // The whole response is passed as the failure message so that a refusal shows its
            // text.
            Assert.True(0 == saved.GetProperty("status").GetInt32(), saved.ToString());
            // The result is JSON text, so the check looks for the serialized FollowId inside the
            // string.
            Assert.Contains("\"FollowId\":4242", found.GetProperty("result").GetString());
        }

        /// <summary>An installed app of the template tenant (the row an installed app has), by its unique id.</summary>
        private static long InstalledApp(string uniqueId) => Convert.ToInt64(TenantSql(
            "insert into ellano_installedapps (apptitle, uniqueid, apptypeid, appversion, statusid) values (@u, @u, 1, '0.1', 1) returning installedappid", ("u", uniqueId)));

        /// <summary>
        /// Builds the multipart body that the import routes read: a RequestTypeId field plus the
        /// XML sent as a file named after the export with an ".xml" extension.
        /// </summary>
        private static MultipartFormDataContent File(string name, string xml)
            => new() { { new StringContent("3"), "RequestTypeId" }, { new StringContent(xml), "file", name + ".xml" } };

        /// <summary>
        /// A doc type (title, pages) and a form on it in a new app, imported from their export files
        /// (doctypes/importdoctype, forms/importform); with pagesOptions (JSON), pages is a radio field
        /// with those options. Returns the form's id.
        /// </summary>
        private static async Task<long> ImportedFormAsync(HttpClient client, string name, string actionProviders = "", string pagesControl = null, string pagesOptions = null)
        {
            // The app's unique id "{name}_app" is the one that the form export refers to as
            // FormAppUniqueId.
            var appId = InstalledApp(name + "_app");
            // The configuration's unique id "{name}_config" is what the export names as
            // AppConfigurationUniqueId, and it is what the delete test later resolves to an id.
            TenantSql("insert into ellano_appconfigurations (installedappid, uniqueid, settingname, widgetid, settingurltype) " +
                $"values ({appId}, @u, 'Add', 1, 1)", ("u", name + "_config"));
            // Controls are refreshed before the import, because the form export names each field's
            // control by its ControlUniqueId.
            var controls = await Json(await client.PostAsJsonAsync(Api + "forms/refreshcontrols", new { }));
            Assert.True(0 == controls.GetProperty("status").GetInt32(), controls.ToString());
            // The doc type's table is named after the test, with an identity key column
            // "{name}id", a 100-length String title and an Integer pages column.
            var doctype = await Json(await client.PostAsync(Api + "doctypes/importdoctype/options", File(name, $"""
                <Doctype><TableName>{name}</TableName><PrimaryKeyColumn>{name}id</PrimaryKeyColumn><IsIdentity>true</IsIdentity><DocTypeUniqueId>{name}</DocTypeUniqueId><Columns>
                <DataTableColumn><IndexNumber>1</IndexNumber><Length>100</Length><Name>title</Name><DataType>String</DataType><DocpropertyUniqueId>title</DocpropertyUniqueId><DocTypeUniqueId>{name}</DocTypeUniqueId></DataTableColumn>
                <DataTableColumn><IndexNumber>2</IndexNumber><Length>0</Length><Name>pages</Name><DataType>Integer</DataType><DocpropertyUniqueId>pages</DocpropertyUniqueId><DocTypeUniqueId>{name}</DocTypeUniqueId></DataTableColumn>
                </Columns><DoctypeRelation /></Doctype>
                """)));
            Assert.True(0 == doctype.GetProperty("status").GetInt32(), doctype.ToString());
            // Builds one field's export, with TextBox as the default control. PropertyHtmlText is
            // written only when html is given, and that is how a field's options reach the import.
            string Property(string column, string control = "TextBox", string html = null) => $"<FormPropertyExport><FormUniqueId>{name}_form</FormUniqueId><DocPropertyUniqueId>{column}</DocPropertyUniqueId>" +
                $"<DoctypeUniqueId>{name}</DoctypeUniqueId><ControlUniqueId>Ellano_Company_Forms_Forms_Control_{control}</ControlUniqueId><FormPropertyName>{column}</FormPropertyName><LabelName>{column}</LabelName><PropertyType>Property</PropertyType>" +
                (html == null ? "" : $"<PropertyHtmlText>{html}</PropertyHtmlText>") + "</FormPropertyExport>";
            // The form is tied to the doc type, app and configuration above, gives the Admin role
            // access, and takes any action providers verbatim. Its single Main section holds the
            // hidden key field, title and pages. Pages uses pagesControl only when pagesOptions is
            // passed.
            var form = await Json(await client.PostAsync(Api + "forms/importform/options", File(name + "_form", $"""
                <FormExport><FormName>{name}</FormName><FormUniqueId>{name}_form</FormUniqueId><DocTypeUniqueId>{name}</DocTypeUniqueId><FormAppUniqueId>{name}_app</FormAppUniqueId><AppConfigurationUniqueId>{name}_config</AppConfigurationUniqueId>
                <FormRoles><FormRoleExport><RoleName>Admin</RoleName><InternalRoleId>16</InternalRoleId></FormRoleExport></FormRoles>
                <FormTypeId>Both</FormTypeId><Controls /><ActionProviders>{actionProviders}</ActionProviders><Sections><SectionExport><FormUniqueId>{name}_form</FormUniqueId><SectionName>Main</SectionName>
                <FormPropertiesList>{Property(name + "id", "HiddenField")}{Property("title")}{(pagesOptions == null ? Property("pages") : Property("pages", pagesControl, pagesOptions))}</FormPropertiesList></SectionExport></Sections></FormExport>
                """)));
            Assert.True(0 == form.GetProperty("status").GetInt32(), form.ToString());
            // The import's result is itself JSON text, so it is parsed again to reach FormId.
            return JsonDocument.Parse(form.GetProperty("result").GetString()).RootElement.GetProperty("FormId").GetInt64();
        }

        [Fact]
        public async Task ARecordSavedThroughItsFormIsReadBackAndDeleted()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager", "Ellano.Platform.Forms.Managers.FormManager");
            var name = "form_notes" + Guid.NewGuid().ToString("N")[..6];
            var formId = await ImportedFormAsync(client, name);

            // Record values are posted keyed by column name, straight to the form's save route.
            var saved = await Json(await client.PostAsJsonAsync(Api + "forms/savedynform/" + formId, new { title = "Dune", pages = 412 }));

            Assert.True(0 == saved.GetProperty("status").GetInt32(), saved.ToString());
            // string_agg joins every row, so "Dune 412" means exactly one row was written with
            // both values.
            Assert.Equal("Dune 412", TenantSql($"select string_agg(title || ' ' || pages, ',') from {name}"));
            var configId = TenantSql("select appconfigurationid from ellano_appconfigurations where uniqueid = @u", ("u", name + "_config"));
            // The saved record's id (the save's result) and the configuration id together select
            // the record to delete.
            var deleted = await Json(await client.PostAsJsonAsync(Api + $"forms/DynamicDelete/id/{saved.GetProperty("result")}/appconfigid/{configId}", new { }));
            Assert.True(0 == deleted.GetProperty("status").GetInt32(), deleted.ToString());
            // count(*) comes back as a 64-bit value, hence 0L; the table must be empty after the
            // delete.
            Assert.Equal(0L, TenantSql($"select count(*) from {name}"));
        }

        [Fact]
        public async Task AFormsJsonIsRebuiltAndItsDefaultValuesAnsweredOnTheirRoutes()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.FormManager");
            // Uses a form that is already in the tenant, found by its unique id.
            var formId = TenantSql("select formid from ellanoforms_forms where formuniqueid = @u", ("u", "Galmelio_Extension_CRM_CRM_Form_Visitor"));

            // The rebuild is posted with no body at all.
            var rebuilt = await Json(await client.PostAsync(Api + $"forms/updateformjson/formid/{formId}", null));
            // With frombody, the posted values feed the defaults that the route answers with, so
            // the posted fullname comes back in the result.
            var defaults = await Json(await client.PostAsJsonAsync(Api + $"forms/defaultformproperties/formid/{formId}/subformid/0/frombody", new { visitorid = 0, fullname = "Eve Ray" }));

            Assert.True(0 == rebuilt.GetProperty("status").GetInt32(), rebuilt.ToString());
            Assert.Equal("Eve Ray", JsonDocument.Parse(defaults.GetProperty("result").GetString()).RootElement.GetProperty("fullname").GetString());
        }

        [Fact]
        public async Task AnUploadedFileIsServedBackFromItsPath()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.FormManager");
            // A random folder keeps each run's upload at a path of its own.
            var path = $"_files/forms/{Guid.NewGuid():N}/note.txt";

            // The content travels base64-encoded from its UTF-8 bytes, next to the relative path
            // it is stored under.
            var uploaded = await Json(await client.PostAsJsonAsync(Api + "forms/uploadfile", new Dictionary<string, string> { ["FileData"] = Convert.ToBase64String("Hello, file"u8.ToArray()), ["FilePath"] = path }));

            Assert.True(0 == uploaded.GetProperty("status").GetInt32(), uploaded.ToString());
            // Reading back from that same relative path returns the original text.
            Assert.Equal("Hello, file", await client.GetStringAsync(path));
        }

        [Fact]
        public async Task ARecordTaggedThroughItsFormIsListedByItsTag()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager", "Ellano.Platform.Forms.Managers.FormManager", "Ellano.Platform.Forms.Managers.TagManager");
            var name = "tagged" + Guid.NewGuid().ToString("N")[..6];
            // A fresh tag category named after the test, so that the tag below is unique.
            var category = await Json(await client.PostAsJsonAsync(Api + "tag/SaveTagCategoryDetails", new { CategoryName = name }));
            Assert.True(0 == category.GetProperty("status").GetInt32(), category.ToString());
            // The tenant's tag group (the tags app and its group are seeded in every tenant).
            var groups = await Json(await client.GetAsync(Api + "forms/gettaggroups"));
            // Takes the first group the route returns; the tag is created in it.
            var groupId = JsonDocument.Parse(groups.GetProperty("result").GetString()).RootElement.EnumerateArray().First().GetProperty("TagGroupId").GetInt64();
            // The new tag is placed in both that group and the new category.
            var tag = await Json(await client.PostAsJsonAsync(Api + "forms/savetag", new { TagName = name, TagGroupId = groupId, TagCategoryId = JsonDocument.Parse(category.GetProperty("result").GetString()).RootElement.GetProperty("TagCategoryId").GetInt64() }));
            Assert.True(0 == tag.GetProperty("status").GetInt32(), tag.ToString());
            var tagId = JsonDocument.Parse(tag.GetProperty("result").GetString()).RootElement.GetProperty("TagId").GetInt64();
            // Action providers are refreshed before the form is imported, because the import turns
            // on the TagItems provider by its unique id.
            var providers = await Json(await client.PostAsJsonAsync(Api + "forms/refreshactionproviders", new { }));
            Assert.True(0 == providers.GetProperty("status").GetInt32(), providers.ToString());
            var formId = await ImportedFormAsync(client, name, "<ActionProviderExport><FormActionUniqueId>Ellano_Platform_Common_Common_Action_TagItems</FormActionUniqueId><IsActive>true</IsActive></ActionProviderExport>");

            // TagControl carries its own JSON text: a list of groups, each holding the tag items
            // to attach to the saved record.
            var saved = await Json(await client.PostAsJsonAsync(Api + "forms/savedynform/" + formId, new Dictionary<string, object>
            {
                ["title"] = "Dune", ["TagControl"] = JsonSerializer.Serialize(new[] { new { TagGroupId = groupId, TagItems = new[] { new { TagId = tagId } } } })
            }));
            // The tag item is found from the tag id alone.
            var item = await Json(await client.GetAsync(Api + "forms/gettagitemtagid/tagid/" + tagId));

            Assert.True(0 == saved.GetProperty("status").GetInt32(), saved.ToString());
            // The item's RefId has to equal the saved record's id, and both are compared as their
            // JSON text.
            Assert.Equal(saved.GetProperty("result").ToString(), JsonDocument.Parse(item.GetProperty("result").GetString()).RootElement.GetProperty("RefId").ToString());
        }

        [Fact]
        public async Task ADuplicateWhoseImportFailsIsNotReportedAsCreated()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.FormManager");
            // A template web form on no doc type: its copy's import finds no doc type.
            var formId = TenantSql("select formid from ellanoforms_forms where formuniqueid = @u", ("u", "Ellano_CustomerSuccess_Communications_Reminders_Form_CreateInstantReminder"));

            // Duplicating this form imports a copy of it, and that import fails.
            var duplicated = await Json(await client.PostAsJsonAsync(Api + "forms/DuplicateForm", new { FormId = formId }));

            // Status 2 is expected here, not 0, so the failed duplicate is not reported as
            // created.
            Assert.True(2 == duplicated.GetProperty("status").GetInt32(), duplicated.ToString());
        }

        /// <summary>The unassigned properties of a form's doc type (GetUnAssignedPropertiesAsync, no paging on its route) give their whole count as the total of a counted page.</summary>
        [Fact]
        public async Task APageOfAFormsUnassignedPropertiesTotalsThemAll()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager", "Ellano.Platform.Forms.Managers.FormManager");
            var name = "unassigned" + Guid.NewGuid().ToString("N")[..6];
            var formId = await ImportedFormAsync(client, name);
            // The app and the form's doc type are looked up so that the doc type can be linked to
            // the app.
            var appId = Convert.ToInt64(TenantSql("select installedappid from ellano_installedapps where uniqueid = @u", ("u", name + "_app")));
            var docTypeId = Convert.ToInt64(TenantSql("select doctypeid from ellanoforms_forms where formid = @f", ("f", formId)));
            // Links the doc type to the app, so that the manager finds its properties for this
            // app.
            TenantSql("insert into ellano_appdoctypes (installedappid, doctypeid) values (@a, @d)", ("a", appId), ("d", docTypeId));
            // Every field of the form is given control type 2 before the calls below.
            TenantSql("update ellanoforms_formproperties set controltypeid = 2 where formid = @f", ("f", formId));
            var admin = Admin();
            var manager = DependencyConfig.Resolve<IDocTypeManager>();
            // The first call has no paging and gives the full list.
            var all = await manager.GetUnAssignedPropertiesAsync(SelectRequest.NewRequest(admin), appId, formId);

            // One row from offset 0 with counting turned on.
            var page = await manager.GetUnAssignedPropertiesAsync(SelectRequest.NewRequest(admin).SetPaging(0, 1).EnableCount(true), appId, formId);

            // More than one property is needed, otherwise a one-row page would match the total by
            // chance.
            Assert.True(all.Result.Count > 1, all.Result.Count.ToString());
            Assert.Single(page.Result);
            // TotalRecords has to equal the full list's count, not the size of the page.
            Assert.Equal(all.Result.Count, page.TotalRecords);
        }

        /// <summary>A field that a form-level check names is refused (DeleteFormPropertyAsync in a caller's transaction, which then commits, as a form's import does) with its own checks kept.</summary>
        [Fact]
        public async Task AFieldAFormCheckNamesKeepsItsChecksWhenItsDeleteIsRefused()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager", "Ellano.Platform.Forms.Managers.FormManager");
            var name = "checked" + Guid.NewGuid().ToString("N")[..6];
            var formId = await ImportedFormAsync(client, name);
            // The title field's id, which both checks below refer to.
            var fieldId = Convert.ToInt64(TenantSql("select formpropertyid from ellanoforms_formproperties where formid = @f and formpropertyname = 'title'", ("f", formId)));
            // The field's own Required check; its row count is what the test checks at the end.
            TenantSql("insert into ellanoforms_validations (formpropertyid, validationtype) values (@p, 'Required')", ("p", fieldId));
            // A form-level validation on this form whose settings name the title field. formids is
            // stored as text, so the form id is passed as a string.
            TenantSql("with v as (insert into ellanoforms_formvalidations (formvalidationname, formids, executiontypeid) values (@n, @f, 3) returning formvalidationid) " +
                "insert into ellanoforms_validationsettings (formvalidationid, formpropertyid) select formvalidationid, @p from v", ("n", name), ("f", formId.ToString()), ("p", fieldId));
            var request = ActionRequest.NewRequest(Admin());
            // The delete runs inside a transaction that this test owns, and the test commits it
            // afterwards.
            await request.BeginTransactionAsync();

            var refused = await DependencyConfig.Resolve<IFormManager>().DeleteFormPropertyAsync(request, fieldId);
            // Committing after the refusal makes any rows the delete removed before refusing
            // permanent, so the count below would show them.
            await request.CommitTransactionAsync();

            // The refusal is reported with code "417", and the field's single check is still in
            // place after the commit.
            Assert.Equal("417", refused.Code);
            Assert.Equal(1L, TenantSql("select count(*) from ellanoforms_validations where formpropertyid = @p", ("p", fieldId)));
        }

        /// <summary>A radio or checkbox field's options are exported each with its own control's unique id; an option without a control has none.</summary>
        [Theory]
        [InlineData("RadioBox", "ControlUniqueId")]
        [InlineData("CheckBox", "Controluniqueid")]
        public async Task AnOptionWithoutAControlIsExportedWithoutOne(string control, string controlUniqueId)
        {
            // The key for each option's control differs in case between the two controls, so the
            // theory passes it in.
            var client = await _program.RefreshedAsync("Ellano.Platform.Forms.Managers.DocTypeManager", "Ellano.Platform.Forms.Managers.FormManager");
            var name = control.ToLower() + Guid.NewGuid().ToString("N")[..6];
            // The first option names a control and the second has none.
            var formId = await ImportedFormAsync(client, name, pagesControl: control, pagesOptions: JsonSerializer.Serialize(new[]
            {
                new Dictionary<string, object> { ["ColumnText"] = "Yes", ["ColumnValue"] = "1", ["IndexNumber"] = 1, [controlUniqueId] = "Ellano_Company_Forms_Forms_Control_TextBox" },
                new Dictionary<string, object> { ["ColumnText"] = "No", ["ColumnValue"] = "0", ["IndexNumber"] = 2 }
            }));

            var exported = await Json(await client.GetAsync(Api + "forms/exportform/" + formId));

            Assert.True(0 == exported.GetProperty("status").GetInt32(), exported.ToString());
            // The lazy match takes the first PropertyHtmlText that starts with "[", which here is
            // the pages field's option list.
            var options = JsonDocument.Parse(Regex.Match(exported.GetProperty("result").GetString(), @"<PropertyHtmlText>(\[.*?)</PropertyHtmlText>").Groups[1].Value).RootElement;
            // GetProperty throws when a key is missing, so the second option has to be exported
            // with the key present and set to an empty string.
            Assert.Equal(new[] { "Ellano_Company_Forms_Forms_Control_TextBox", "" }, options.EnumerateArray().Select(o => o.GetProperty(controlUniqueId).GetString()));
        }

        /// <summary>A form role is found (GetFormRoleAsync, no route) by its form's and its app configuration's unique ids.</summary>
        [Fact]
        public async Task AFormRoleIsFoundByItsFormInItsAppConfiguration()
        {
            // Only a login is needed, since the managers are called directly and not through a
            // route.
            await _program.LoginAsAdminAsync();
            var config = "roles" + Guid.NewGuid().ToString("N")[..6] + "_config";
            // A new app configuration on a new app, so that the form roles below are the only ones
            // it has.
            var configId = Convert.ToInt64(TenantSql("insert into ellano_appconfigurations (installedappid, uniqueid, settingname, widgetid, settingurltype) values (@a, @u, 'Add', 1, 1) returning appconfigurationid",
                ("a", InstalledApp(config + "_app")), ("u", config)));
            var admin = Admin();
            var manager = DependencyConfig.Resolve<IFormManager>();
            // Two forms of the tenant in the one app configuration.
            foreach (var form in new[] { "Galmelio_Extension_CRM_CRM_Form_Visitor", "Galmelio_Extension_CRM_CRM_Form_VisitorFeedback" })
                await manager.SaveFormRoleAsync(ActionRequest.NewRequest(admin), new Ellano.Platform.Forms.Requests.FormRole
                {
                    AppConfigurationId = configId, FormId = Convert.ToInt64(TenantSql("select formid from ellanoforms_forms where formuniqueid = @u", ("u", form)))
                });

            // The lookup takes the form's unique id and the configuration's unique id, not numeric
            // ids.
            var role = await manager.GetFormRoleAsync(SelectRequest.NewRequest(admin), "Galmelio_Extension_CRM_CRM_Form_VisitorFeedback", config);

            // The null-conditional lets a missing role fail as a mismatch instead of throwing.
            Assert.Equal("Galmelio_Extension_CRM_CRM_Form_VisitorFeedback", role.Result?.FormUniqueId);
        }

        [Fact]
        public async Task AnImportedQuestionIsExportedWithItsName()
        {
            var client = await _program.RefreshedAsync("Ellano.Platform.QandA.Managers.QandAManager");
            // The name includes spaces and a random suffix, and it is both the question name and
            // the file name.
            var name = "Sales by region " + Guid.NewGuid().ToString("N")[..6];

            var imported = await Json(await client.PostAsync(Api + "qanda/importqanda/options", File(name, $"<QandA><QuestionName>{name}</QuestionName><Visualization>2</Visualization></QandA>")));
            object id = null;
            // The import runs after its answer (QandAManager), saving through the Q & A app's form.
            for (var i = 0; i < 100 && (id = TenantSql("select definitionid from ellanoqa_definition where questionname = @u", ("u", name))) == null; i++) await Task.Delay(100);
            var exported = await Json(await client.GetAsync(Api + "qanda/exportqanda/definitionid/" + id));

            Assert.True(0 == imported.GetProperty("status").GetInt32(), imported.ToString());
            Assert.True(0 == exported.GetProperty("status").GetInt32(), exported.ToString());
            // The export has to contain the name that was imported and the visualization value,
            // both unchanged.
            Assert.Contains($"<QuestionName>{name}</QuestionName>", exported.GetProperty("result").GetString());
            Assert.Contains("<Visualization>2</Visualization>", exported.GetProperty("result").GetString());
        }
    }
}
