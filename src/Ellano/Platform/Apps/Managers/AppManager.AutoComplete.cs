/*
 * Builds the option lists behind select and autocomplete inputs: each method returns a
 * SelectResponse of Option pairs, with display text first and an id rendered as a string second.
 * The query-backed methods AND the search term and fixed conditions onto the filter already on the
 * incoming SelectRequest. They write that filter back and pass the same request to a lookup, on
 * the dev-org manager or on this class's installed-app and permission queries, which reads the
 * filter from it. The enum-backed methods list an enum's members instead. Every method falls back
 * to a single "No Data found" option with value "0", so TotalRecords is at least 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DevOrgs.Infos;
using Ellano.Platform.DevOrgs.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Apps.Managers
{
  internal partial class AppManager : BaseManager_Ext, IAppManager
  {
    #region ---AutoComplete---
    /// <summary>
    /// Lists dev orgs for a company picker: the option text is DevOrgName and the value is
    /// DevOrgId. Names that match the term are kept, and blank or null names are dropped.
    /// </summary>
    [SelectMethod(
      ApiName = "Get Company Names",
      AppName = "platform",
      Description = "To Get Company Names",
      UniqueName = "ellano_platform_apps_getcompanyNames",
      MethodName = "getcompanynames",
      ModuleName = "apps",
      PackageName = "ellano",
      ParamName1 = "term",
      ParamName2 = "authtoken")]
    public async Task<SelectResponse<List<Option>>> CompanyAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
    {
      // Starts from the filter the caller already put on the request, so those conditions stay in
      // force and the new ones are ANDed onto them.
      var exp = srequest.Filter();
      // The literal string "undefined" is handled like an empty term, so no name condition is
      // added and every nameless-excluded dev org can match.
      if (!string.IsNullOrEmpty(term) && term != "undefined")
        exp &= Exp.Like(DevOrg.Property.DevOrgName.ToString(), term);

      // Empty-string and null names are excluded as two separate conditions, so an option with
      // empty display text can't come from either kind of missing name.
      exp &= !Exp.Eq(DevOrg.Property.DevOrgName.ToString(), "");
      exp &= !Exp.Eq(DevOrg.Property.DevOrgName.ToString(), null);
      // The combined expression has to be written back before the call, because GetDevOrgsAsync
      // receives only the request and takes its filter from there.
      srequest.Filter(exp);
      var data = await _devorgManager.GetDevOrgsAsync(srequest);
      // The projection is deferred, so it only runs when the options are materialised below.
      var res = data.Result.Select(a => new { DevOrgId = a.DevOrgId, DevOrgName = a.DevOrgName });
      var options = new List<Option>();
      // For example, a term with no matches gives Result = [("No Data found", "0")] and
      // TotalRecords = 1, so callers can't rely on an empty list to detect no results.
      if (data.Result.Count > 0)
        options = res.Select(obj => { return new Option(obj.DevOrgName, obj.DevOrgId.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      // TotalRecords is the number of options in this response, not the number of matching rows in
      // the store.
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
    }


    /// <summary>
    /// Lists every AppProviderType member: the option text is the member name and the value is its
    /// integer, so a member whose value is 2 gives value "2".
    /// </summary>
    [SelectMethod(
      ApiName = "Get AppproviderTypes",
      AppName = "platform",
      Description = "To Get AppProviderType",
      UniqueName = "ellano_platform_apps_getappprovidertype",
      MethodName = "getappprovidertype",
      ModuleName = "apps",
      PackageName = "ellano",
      ParamName1 = "term",
      ParamName2 = "authtoken")]
    public SelectResponse<List<Option>> AppProviderTypeAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
    {
      // Enum.GetValues yields the members in ascending order of their underlying values, which
      // fixes the option order.
      var data = Enum.GetValues(typeof(AppProviderType)).Cast<AppProviderType>().Select(d => new { Name = d.ToString(), Id = (int)d }).ToList();
      var options = new List<Option>();
      // With a non-empty enum this branch is always taken, and the placeholder only appears if the
      // enum has no members.
      if (data.Count > 0)
        options = data.Select(obj => { return new Option(obj.Name, obj.Id.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };

    }


    /// <summary>
    /// Lists installed apps by title, with InstalledAppId as the value, for choosing apps a new app
    /// depends on.
    /// </summary>
    [SelectMethod(
      ApiName = "Get DependentApps",
      AppName = "platform",
      Description = "To Get DependentApps",
      UniqueName = "ellano_platform_apps_getdependentapps",
      MethodName = "getdependentapps",
      ModuleName = "apps",
      PackageName = "ellano",
      ParamName1 = "term",
      ParamName2 = "authtoken")]
    public async Task<SelectResponse<List<Option>>> DependentAppsAsync(SelectRequest srequest, string term, string authtoken)
    {
      var exp = srequest.Filter();
      if (!string.IsNullOrEmpty(term) && term != "undefined")
        exp &= Exp.Like(InstalledApp.Property.AppTitle.ToString(), term);

      // Only rows whose InstalledStatus equals the integer of InstallStatus.Installed are kept, so
      // apps in any other install state never appear.
      exp &= Exp.Eq(InstalledApp.Property.InstalledStatus.ToString(), (int)InstallStatus.Installed);
      srequest.Filter(exp);
      // GetInstalledAppsAsync is another member of this partial class and takes its filter from
      // the request.
      var data = await GetInstalledAppsAsync(srequest);
      List<Option> options = new List<Option>();
      if (data.Result.Count > 0)
        options = data.Result.Select(obj => { return new Option(obj.AppTitle.ToString(), obj.InstalledAppId.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
    }
    /// <summary>
    /// Lists module types from the dev-org manager: the option text is ModuleTypeName and the value
    /// is ModuleTypeId.
    /// </summary>
    [SelectMethod(
      ApiName = "Get ModuleTypes",
      AppName = "platform",
      Description = "To Get ModuleTypes",
      UniqueName = "ellano_platform_apps_getmoduletypes",
      MethodName = "getmoduletypes",
      ModuleName = "apps",
      PackageName = "ellano",
      ParamName1 = "term",
      ParamName2 = "authtoken")]
    public async Task<SelectResponse<List<Option>>> ModuleTypeAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
    {
      var exp = srequest.Filter();
      if (!string.IsNullOrEmpty(term) && term != "undefined")
        exp &= Exp.Like(ModuleType.Property.ModuleTypeName.ToString(), term);

      // As with company names, empty and null type names are excluded separately.
      exp &= !Exp.Eq(ModuleType.Property.ModuleTypeName.ToString(), "");
      exp &= !Exp.Eq(ModuleType.Property.ModuleTypeName.ToString(), null);
      srequest.Filter(exp);
      var data = await _devorgManager.GetModuleTypesAsync(srequest);
      List<Option> options = new List<Option>();
      if (data.Result.Count > 0)
        options = data.Result.Select(obj => { return new Option(obj.ModuleTypeName.ToString(), obj.ModuleTypeId.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };


    }

    /// <summary>
    /// Lists every PermissionLevel member as a name and integer-value option, in ascending value
    /// order.
    /// </summary>
    [SelectMethod(
      ApiName = "Get Permissions",
      AppName = "platform",
      Description = "To Get Permissions",
      UniqueName = "ellano_platform_apps_getpermissions",
      MethodName = "getpermissions",
      ModuleName = "apps",
      PackageName = "ellano",
      ParamName1 = "term",
      ParamName2 = "authtoken")]
    public SelectResponse<List<Option>> PermissionAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
    {
      var data = Enum.GetValues(typeof(PermissionLevel)).Cast<PermissionLevel>().Select(d => new { Name = d.ToString(), Id = (int)d }).ToList();
      List<Option> options = new List<Option>();
      if (data.Count > 0)
        options = data.Select(obj => { return new Option(obj.Name, obj.Id.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };


    }
    /// <summary>
    /// Lists every AppConfigType member as a name and integer-value option, in ascending value
    /// order.
    /// </summary>
    [SelectMethod(
      ApiName = "Get AppConfigTypes",
      AppName = "platform",
      Description = "To Get AppConfigTypes",
      UniqueName = "ellano_platform_apps_getappconfigtypes",
      MethodName = "getappconfigtypes",
      ModuleName = "apps",
      PackageName = "ellano",
      ParamName1 = "term",
      ParamName2 = "authtoken")]
    public SelectResponse<List<Option>> AppConfigTypeAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
    {
      var data = Enum.GetValues(typeof(AppConfigType)).Cast<AppConfigType>().Select(d => new { Name = d.ToString(), Id = (int)d }).ToList();
      List<Option> options = new List<Option>();
      if (data.Count > 0)
        options = data.Select(obj => { return new Option(obj.Name, obj.Id.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };


    }
    #endregion
    /// <summary>
    /// Lists modules by name with ModuleId as the value, optionally narrowed to one dev org and one
    /// module type.
    /// </summary>
    [SelectMethod(
    ApiName = "Get Module Names",
    AppName = "platform",
    Description = "To Get Module Names",
    UniqueName = "ellano_platform_apps_getmodulenames",
    MethodName = "getmodulenames",
    ModuleName = "apps",
    PackageName = "ellano",
    ParamName1 = "devorgid",
    ParamName2 = "moduletypeid",
    ParamName3 = "term",
    ParamName4 = "authtoken")]
    public async Task<SelectResponse<List<Option>>> ModuleAutoCompleteAsync(SelectRequest srequest, long devorgid, long moduletypeid, string term, string authtoken)
    {
      var exp = srequest.Filter();
      if (!string.IsNullOrEmpty(term) && term != "undefined")
        exp &= Exp.Like(Module.Property.ModuleName.ToString(), term);
      // The two scope conditions are applied together or not at all. For example, devorgid 5 with
      // moduletypeid 0 adds neither, so modules from every dev org and type can be returned.
      if(devorgid!=0 && moduletypeid!=0)
      {
        exp &= Exp.Eq(Module.Property.DevOrgId.ToString(), devorgid);
        exp &= Exp.Eq(Module.Property.ModuleTypeId.ToString(), moduletypeid);
      }
      // The filter is written back even when no condition was added, which leaves the caller's
      // filter unchanged.
      srequest.Filter(exp);
      var data = await _devorgManager.GetModulesAsync(srequest);
      List<Option> options = new List<Option>();
      if (data.Result.Count > 0)
        options = data.Result.Select(obj => { return new Option(obj.ModuleName.ToString(), obj.ModuleId.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };


    }
    #region ---Get AppPermission Types---

    /// <summary>
    /// Lists the permission settings of one installed app: the option text is SettingName and the
    /// value is AppPermissionId.
    /// </summary>
    [SelectMethod(
      ApiName = "Get apppermission Types",
      AppName = "platform",
      Description = "Get apppermission types",
      UniqueName = "ellano_navigation_getapppermissiontypes",
      MethodName = "getapppermissiontypes",
      ModuleName = "apps",
      PackageName = "ellano",
      ParamName1 = "installedappid",
      ParamName2 = "term",
      ParamName3 = "authtoken")]
    public async Task<SelectResponse<List<Option>>> GetAppPermissionAutoCompleteAsync(SelectRequest request, long InstalledAppId, string term, string authtoken)
    {
      // The request filter is read and rewritten only when a real term is present; otherwise the
      // caller's filter passes through untouched.
      if (!string.IsNullOrEmpty(term) && term != "undefined")
      {
        var exp = request.Filter();
        exp &= Exp.Like(AppPermission.Property.SettingName.ToString(), term);
        request.Filter(exp);
      }
      // Paging is forced to (0, 10) whatever paging the caller sent, which caps the result at one
      // fixed page.
      request.SetPaging(0, 10);
      // The installed-app id is passed beside the request rather than in its filter, so scoping to
      // that app is left to GetAppPermissionsAsync.
      var data = await GetAppPermissionsAsync(request, InstalledAppId);
      List<Option> options = new List<Option>();
      if (data.Result.Count > 0)
        options = data.Result.Select(obj => { return new Option(obj.SettingName.ToString(), obj.AppPermissionId.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };

    }

    #endregion

  #region --Get Permission Type
  /// <summary>
  /// Lists every SettingType member as a name and integer-value option, in ascending value order.
  /// </summary>
  [SelectMethod(
    ApiName = "Get Permission Types",
    AppName = "platform",
    Description = "Permission types",
    UniqueName = "ellano_permissiontypes",
    MethodName = "permissiontypes",
    ModuleName = "apps",
    PackageName = "ellano",
    ParamName1 = "term",
    ParamName2 = "authtoken")]
    public SelectResponse<List<Option>> PermissionTypeAutoCompleteAsync(SelectRequest request, string term, string authtoken)
    {
      var data = Enum.GetValues(typeof(SettingType)).Cast<SettingType>().Select(d => new { Name = d.ToString(), Id = (int)d }).ToList();
      List<Option> options = new List<Option>();
      if (data.Count > 0)
        options = data.Select(obj => { return new Option(obj.Name, obj.Id.ToString()); }).ToList();
      else
        options.Add(new Option("No Data found", "0"));
      return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };


    }
    #endregion
  }
}
