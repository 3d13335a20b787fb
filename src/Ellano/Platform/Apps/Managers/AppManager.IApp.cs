/*
 * Exposes lookup and action endpoints of the app manager, each tagged with a SelectMethod or
 * ActionMethod attribute that names it as an API. Most autocomplete methods follow one path: if a
 * search term is given, they AND a Like condition onto the request's current filter and write it
 * back, run a query on the same request, and project the rows into Option values. When nothing
 * comes back, they add a single "No Data found" placeholder. In the option-returning methods,
 * TotalRecords is the count of options returned, placeholder included. The setting-URL and
 * app-type lookups build options from enum values without any query, and the export and duplicate
 * actions hand their work to other methods of the class.
 */
using System.IO.Compression;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using AppKeyManagers = Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using System.Data;
using AppKeys = Ellano.Platform.AppKeys.Infos;
using Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.Managers;
using System.Dynamic;
using Option = Ellano.Core.Helpers.AutoComplete.Option;

namespace Ellano.Platform.Apps.Managers
{
    /// <summary>
    /// AppManager
    /// </summary>
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        [SelectMethod(
           ApiName = "Get SettingUrl",
           AppName = "platform",
           Description = "Get SettingUrl",
           UniqueName = "ellano_navigation_getsettingurl",
           MethodName = "getsettingurl",
           ModuleName = "apps",
           PackageName = "ellano",
           ParamName1 = "term",
            ParamName2 = "authtoken"
           )]
        public SelectResponse<List<Option>> SettingUrlAsync(SelectRequest request, string term, string authtoken)
        {
            // Paging is set on the request, but the options below come from the enum, so every
            // SettingUrlType member is returned whatever the page size.
            request.SetPaging(0, 10);

            // Each SettingUrlType member is paired with its integer value; a member whose value is
            // 2 becomes an Option with its name and "2".
            List<(Enums.SettingUrlType desc, int id)> list =
           Enum.GetValues(typeof(Enums.SettingUrlType)).Cast<Enums.SettingUrlType>().Select(d => (d, (int)d)).ToList();

            List<Option> records = new List<Option>();

            if (list.Count > 0)
                records = list.Select(obj => new Option(obj.desc.ToString(), obj.id.ToString())).ToList();
            else
            {
                // Reached only when SettingUrlType declares no members; the placeholder uses the
                // two-argument Option with "0".
                records.Add(new Option("No Data found", "0"));
            }

            return new SelectResponse<List<Option>>() { Result = records, TotalRecords = records.Count };
        }


        [SelectMethod(
          ApiName = "Get Appkeys",
          AppName = "platform",
          Description = "To Get Appkeys",
          UniqueName = "ellano_apps_series_autocomplete",
          MethodName = "appkeyautocomplete",
          ModuleName = "apps",
          PackageName = "ellano",
          ParamName1 = "term",
            ParamName2 = "authtoken"
          )]
        public async Task<SelectResponse<List<Option>>> AppKeyAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // A null or empty term, or the literal string "undefined", adds no filter, so every
            // app key the request otherwise allows is matched.
            if (!String.IsNullOrEmpty(term) && term != "undefined")
            {
                // Filter() returns the request's current expression; the Like condition is ANDed
                // onto it and written back so GetAppKeysAsync sees both.
                Exp exp = srequest.Filter();

                exp &= Exp.Like(AppKeys.Infos.AppKey.Property.AppKeyName.ToString(), term);
                srequest.Filter(exp);
            }

            SelectResponse<List<AppKeys.Infos.AppKey>> data = await _appkeyManager.GetAppKeysAsync(srequest);


            List<Option> options = new List<Option>();

            // The installed-app query runs only when at least one app key matched.
            if (data.Result.Count() > 0)
            {
                // The same request is reused, so its filter still holds the AppKeyName Like
                // condition added above; the In condition is ANDed on top of it.
                Exp exp = srequest.Filter();
                // If keys 5 and 9 matched, the installed-app query is limited to AppKeyId in (5,
                // 9).
                List<long> appkeyIds = data.Result.Select(a => a.AppKeyId).ToList();
                exp &= Exp.In(InstalledApp.Property.AppKeyId.ToString(), appkeyIds);
                srequest.Filter(exp);

                SelectResponse<List<InstalledApp>> appinfo = await GetInstalledAppsAsync(srequest);

                if (appinfo.Result.Count > 0)
                    options = appinfo.Result.Select(obj => new Option(obj.AppTitle.ToString(), obj.AppTitle.ToString(), obj.AppKeyId.ToString())).ToList();
                else
                    options.Add(new Option("", "No Data found", "0"));
            }
            else
            {
                // Same placeholder as the inner branch, with an empty first argument and "0" as
                // the last.
                options.Add(new Option("", "No Data found", "0"));
            }
            return new SelectResponse<List<Option>> { Result = options,TotalRecords=options.Count };
        }

        [SelectMethod(
         ApiName = "Get ParentApps",
         AppName = "platform",
         Description = "To Get ParentApps",
         UniqueName = "ellano_navigation_apps_parentapps_autocomplete",
         MethodName = "parentapps",
         ModuleName = "apps",
         PackageName = "ellano",
         ParamName1 = "term",
            ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> ParentAppsAsync(SelectRequest srequest, string term, string authtoken)
        {
            // The term is matched against AppTitle and narrows the parent-app query.
            if (!String.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();

                exp &= Exp.Like(InstalledApp.Property.AppTitle.ToString(), term);
                srequest.Filter(exp);
            }

            // GetParentAppsAsync receives the request with its combined filter.
            SelectResponse<List<InstalledApp>> data = await GetParentAppsAsync(srequest);


            List<Option> options = new List<Option>();

            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.AppTitle, obj.InstalledAppId.ToString())).ToList();
            else
            {

                // The placeholder's argument order differs from the app-key lookup: here "No Data
                // found" comes first and the second argument is empty.
                options.Add(new Option("No Data found", "", "0"));
            }
            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }

        [SelectMethod(
        ApiName = "Get Icons",
        AppName = "platform",
        Description = "To Get Icons",
        UniqueName = "ellano_navigation_apps_icons_autocomplete",
        MethodName = "icons",
        ModuleName = "apps",
        PackageName = "ellano",
        ParamName1 = "term",
            ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> IconsAsync(SelectRequest srequest, string term, string authtoken)
        {
            if (!String.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();

                // The term is matched against the Icon column of app configurations.
                exp &= Exp.Like(AppConfiguration.Property.Icon.ToString(), term);
                srequest.Filter(exp);
            }

            SelectResponse<List<AppConfiguration>> data = await GetAppConfigurationsAsync(srequest);

            // Icons are deduplicated; configurations with icons a, a and b yield two options, a
            // and b.
            var result = data.Result.Select(a => a.Icon).Distinct();

            List<Option> options = new List<Option>();

            // The check counts configuration rows, not distinct icons; any non-empty result still
            // yields at least one option.
            if (data.Result.Count > 0)
                options = result.Select(obj => new Option(obj, obj)).ToList();
            else
            {

                options.Add(new Option("No Data found", "", "0"));
            }
            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }

        /// <returns>Installed App Option List</returns>
        [SelectMethod(
        ApiName = "Get InstalledApp",
         AppName = "platform",
         Description = "To Get InstalledApp",
         UniqueName = "ellano_navigation_apps_installedapp_autocomplete",
         MethodName = "installedappautocomplete",
         ModuleName = "apps",
         PackageName = "ellano",
         ParamName1 = "term",
            ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> InstalledAppsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // The term narrows installed apps by AppTitle before GetInstalledAppsAsync runs.
            if (!String.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();

                exp &= Exp.Like(InstalledApp.Property.AppTitle.ToString(), term);
                srequest.Filter(exp);
            }

            SelectResponse<List<InstalledApp>> data = await GetInstalledAppsAsync(srequest);


            List<Option> options = new List<Option>();

            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.AppTitle, obj.InstalledAppId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", ""));

            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }

        [SelectMethod(
        ApiName = "Get Active InstalledApp",
         AppName = "platform",
         Description = "To Get Active InstalledApp",
         UniqueName = "ellano_navigation_apps_active_installedapp_autocomplete",
         MethodName = "activeinstalledappautocomplete",
         ModuleName = "apps",
         PackageName = "ellano",
         ParamName1 = "term",
            ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> ActiveInstalledAppsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // The filter is read before the term check so the status conditions below are added
            // even when no term is given.
            Exp exp = srequest.Filter();

            if (!String.IsNullOrEmpty(term) && term != "undefined")
            {
                // Re-reads the filter, which still equals the value read above.
                exp = srequest.Filter();
                exp &= Exp.Like(InstalledApp.Property.AppTitle.ToString(), term);
                srequest.Filter(exp);
            }
            // Rows must have StatusId 1 and IsDevelopment true; this is ANDed with any term
            // condition and with the request's existing filter.
            exp &= Exp.And(
                Exp.Eq(InstalledApp.Property.StatusId.ToString(), 1),
                Exp.Eq(InstalledApp.Property.IsDevelopment.ToString(), true)
                );
            // Written back so GetInstalledAppsAsync applies the status conditions.
            srequest.Filter(exp);


            SelectResponse<List<InstalledApp>> data = await GetInstalledAppsAsync(srequest);


            List<Option> options = new List<Option>();

            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.AppTitle, obj.InstalledAppId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", ""));

            // The option list and placeholder match those of InstalledAppsAutoCompleteAsync; only
            // the filter differs.
            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }


        [SelectMethod(
        ApiName = "Get App Types",
        AppName = "platform",
        Description = "To Get App Type",
        UniqueName = "ellano_platform_apps_getapptype",
        MethodName = "getapptype",
        ModuleName = "apps",
        PackageName = "ellano",
        ParamName1 = "term",
            ParamName2 = "authtoken")]
        public SelectResponse<List<Option>> AppTypeAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // Same enum projection as the setting-URL lookup, using AppType; the request and term
            // are not used.
            List<(Enums.AppType desc, int id)> list =
            Enum.GetValues(typeof(Enums.AppType)).Cast<Enums.AppType>().Select(d => (d, (int)d)).ToList();

            List<Option> records = new List<Option>();

            if (list.Count > 0)
                records = list.Select(obj => new Option(obj.desc.ToString(), obj.id.ToString())).ToList();
            else
            {
                // Reached only if AppType declares no members.
                records.Add(new Option("No Data found", "0"));
            }
            return new SelectResponse<List<Option>>() { Result = records, TotalRecords = records.Count };
        }

        [SelectMethod(
           ApiName ="Export App",
           AppName = "platform",
           Description = "To Export App Data",
           UniqueName = "ellano_navigation_apps_exportapp",
           MethodName = "exportapp",
           ModuleName = "apps",
           PackageName = "ellano",
           HasIdValue = true,
           EnableLog = false
           )]
        public async Task<SelectResponse> ExportAppAsync(SelectRequest srequest, long InstalledAppId)
        {
            // Delegates to the three-argument overload with false and casts its result to
            // SelectResponse; the attribute turns logging off and marks the id as a value.
            return (SelectResponse)await ExportAppAsync(srequest, InstalledAppId, false);
        }


        [ActionMethod(
           ApiName = "Duplicate App",
           AppName = "platform",
           Description = "To create duplicate App",
           UniqueName = "ellano_navigation_apps_duplicateapp",
           MethodName = "duplicateapp",
           ModuleName = "apps",
           PackageName = "ellano",
           EnableLog = true
           )]
        public ActionResponse DuplicateAppAppiAsync(ActionRequest request, Ellano.Platform.Apps.Requests.InstalledApp obj)
        {
            // Duplication runs on the thread pool; the request returns before it finishes.
            var t = Task.Run(() => DuplicateAppAsync(request, obj));
            // The continuation runs only if the task faults, and writes the exception text to
            // trace output.
            t.ContinueWith(task => System.Diagnostics.Trace.TraceError(task.Exception?.ToString()), TaskContinuationOptions.OnlyOnFaulted);

            // Success is reported as soon as the task is started, so it says nothing about whether
            // duplication works.
            return new ActionResponse() { Status = ResponseStatus.Success, Message = "Duplicate App Creation Process intiated" };
        }


        [ActionMethod(
            ApiName = "Export All Apps",
            AppName = "platform",
            Description = "To Export All Apps Data",
            UniqueName = "ellano_apps_exportallapps",
            MethodName = "exportallapps",
            ModuleName = "apps",
            PackageName = "ellano",
            EnableLog = true
            )]
        public ActionResponse _ExportAllAppsAsync(ActionRequest request)
        {
            // Export of all apps is started in the background; the response does not wait for it,
            // and the task's result is not read here.
            var t = Task.Run(() => ExportAllAppsAsync(request));
            // The success response carries code "200" and a message that the export has begun.
            return ActionResponse.CreateSuccessResponse("200", "Export Process Initiated");
        }
    }
}
