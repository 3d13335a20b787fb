/*
 * Carries a widget definition in a request: name, type and format, unique id, URLs, size and
 * position, report and data list links, and lists of detail properties, app configurations and
 * untyped data. Validate checks, only for a new widget (WidgetId 0), that no stored widget already
 * uses the same unique id, using the layout manager resolved from the dependency container. A
 * separate AppConfiguration class describes one app setting entry.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Dependency;
using Ellano.Data.Expressions;
using Ellano.Platform.Navigation.Managers;
using Ellano.Platform.Extentions;

namespace Ellano.Platform.Navigation.Requests
{
    public class Widget : BaseRequest, IRequest
    {
        public long WidgetId { get; set; }
        public string WidgetName { get; set; }
        public int WidgetTypeId { get; set; }
        public int WidgetFormatId { get; set; }
        public string UniqueId { get; set; }
        public string WidgetUrl { get; set; }
        public string IconName { get; set; }
        public long DataListId { get; set; }
        public int Width { get; set; }
        public string ImageUrl { get; set; }
        public bool IsMandatory { get; set; }
        public long WidgetLayoutId { get; set; }
        public long WidgetDesignId { get; set; }

        public string Parameters { get; set; }
        public long ReportId { get; set; }
        public string Highlighter { get; set; }

        public string AppProviders { get; set; }
        public string AppProviderIds { get; set; }
        public int Height { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public string StaticJsPath { get; set; }
        public List<object> CssProperty { get; set; }
        public string DeleteConfigurationIds { get; set; }
        public List<DetailsWidgetProperty> DetailWidgetData { get; set; }
        /// <summary>
        /// Uses the AppConfiguration from Apps.Requests, not the class of the same name declared
        /// later in this file.
        /// </summary>
        public List<Apps.Requests.AppConfiguration> AppConfigurationData { get; set; }
        public List<object> Data { get; set; }


        /// <summary>
        /// Returns a success response when no error text was gathered and an error response
        /// carrying that text otherwise; an existing widget (non-zero WidgetId) skips the
        /// uniqueness check and so always gets the success response.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            string Errors = string.Empty;
            // The lookup query is derived from the incoming action request; the unique id filter
            // is added to it below.
            SelectRequest selectrequest = SelectRequest.FromRequest(request);
            ILayoutManager objManager = DependencyConfig.Resolve<ILayoutManager>();

            if (WidgetId == 0)
            {
                // Spaces in UniqueId become underscores before comparing, so "Sales Chart" is
                // looked up as "Sales_Chart"; the match is an equality filter on the stored
                // UniqueId field.
                Exp exp = Exp.Eq(Infos.Widget.Property.UniqueId.ToString(), UniqueId.Replace(" ", "_"));
                selectrequest.Filter(exp);
                SelectResponse<List<Infos.Widget>> existResponse = objManager.GetWidgets(selectrequest);
                // Any match means the unique id is taken; the message is appended to Errors, which
                // then makes the result an error response.
                if (existResponse.Result.Count > 0)
                    Errors = Errors += "Widget Unique Name Already Exist";
            }
            if (string.IsNullOrEmpty(Errors))
                response = ActionResponse.CreateSuccessResponse("Success", null);
            else
                response = ActionResponse.CreateErrorResponse("Error", Errors);

            return response;
        }
    }

    /// <summary>
    /// Describes one configuration entry of an installed app: setting name and URL, role settings
    /// and permission level, form links, parent id, icon, and JS and HTML design text.
    /// </summary>
    public class AppConfiguration
    {
        public long AppConfigurationId { get; set; }
        public long InstalledAppId { get; set; }
        public string SettingName { get; set; }
        public string SettingUrl { get; set; }
        public string RoleSetting { get; set; }
        public Platform.Data.Enums.PermissionLevel Permission { get; set; }
        public string UniqueId { get; set; }
        public Navigation.Enums.AppConfigType AppConfigType { get; set; }
        public string Icon { get; set; }
        public bool IsDefault { get; set; }
        public long WidgetId { get; set; }
        public string InstalledAppGuid { get; set; }
        public string AppName { get; set; }
        public string JsFunction { get; set; }
        public long ParentId { get; set; }
        public string Roles { get; set; }
        public bool Ungrouped { get; set; }
        public string FormUniqueId { get; set; }
        public long PropertyIndex { get; set; }
        public long FormId { get; set; }
        public Apps.Enums.SettingUrlType SettingUrlType { get; set; }
        public string FormAppName { get; set; }
        public string SettingDesignHtml { get; set; }
        public long FormInstalledAppId { get; set; }
        public string FormPrimaryColumn { get; set; }
        public string UniqueKey { get; set; }
        public string DynamicJs { get; set; }
        public List<Forms.Requests.FormRole> FormRoles { get; set; }
        public string DeleteConfigurationIds { get; set; }
    }
}
