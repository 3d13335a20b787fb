/*
 * Assembles a complete export description of one installed app as an App object, built by reading
 * the installed-app record and then querying a long chain of managers for everything tied to it.
 * That includes roles, parent and dependent apps, configurations, versions and their files,
 * permissions, stages, series, report, doc types, forms, portlets, data APIs, portability
 * providers, integrations and the lock property. Each section maps stored records into
 * provider-side export types, copying each record's VersionGuid into a RemoteId field. Failures
 * from configurations, the main report and portlets are gathered rather than thrown at once. If
 * any were gathered, one error response is returned; otherwise the assembled App comes back in a
 * success response. The same srequest object is passed to every call, and its filter is changed
 * along the way, so later queries run with the filters set by earlier sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Dependency;
using Ellano.Data.Expressions;
using Ellano.Platform.AppKeys.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DevOrgs.Infos;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Integrations.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Membership.Enums;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Managers;
using Ellano.Platform.Portability.Providers;
using Ellano.Platform.Series.Infos;
using Ellano.Platform.Series.Providers;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Files.Providers;
using File = Ellano.Core.Helpers.Files.Infos.File;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Managers;
using AppPermission = Ellano.Platform.Apps.Infos.AppPermission;
using Role = Ellano.Platform.Membership.Infos.Role;
using InternalRole = Ellano.Platform.Membership.Infos.InternalRole;

namespace Ellano.Platform.Apps.Managers
{
	internal partial class AppManager
	{
		/// <summary>
		/// Builds the export for the installed app with id InstalledAppId; appindex is copied
		/// unchanged into the result's AppIndex and IsDuplicate is only forwarded to the doc-type
		/// table export. Every section below awaits its calls one after another. The response is an
		/// error carrying all gathered messages, or a success carrying the App.
		/// </summary>
		public async Task<SelectResponse<App>> BuildAppRequestAsync(SelectRequest srequest,long InstalledAppId,bool IsDuplicate,int appindex)
		{
            // Collects readable messages from sections that fail softly, so one bad configuration
            // or report does not stop the remaining sections from being gathered; the list is only
            // checked just before the App is built.
            var errors = new List<string>();
            //Get InstalledAppInfo
            SelectResponse<InstalledApp> InstalledAppInfo = await GetInstalledAppAsync(srequest, InstalledAppId);
            // Every later section reads its ids, names and flags from this record, so it is the
            // single source for the rest of the method.
            InstalledApp installedAppInfo = InstalledAppInfo.Result;
            //Get AppImageFileData
            var appImageFileInfo = new File();
            var rolenames = new List<string>();
            bool isFileExists = false;
            // Image bytes are loaded only when the app has an ImageUrl and no SvgIconUrl; an app
            // with an SVG icon exports no image file data even if ImageUrl is also set.
            if (!String.IsNullOrEmpty(installedAppInfo.ImageUrl) && String.IsNullOrEmpty(installedAppInfo.SvgIconUrl))
            {
                        // isFileExists is kept for the final App as well: ImageUrl is exported
                        // only when this check succeeded, otherwise it is exported as an empty
                        // string.
                        isFileExists = await _fileHelper.IsFileExistsAsync(installedAppInfo.ImageUrl);
                        if (isFileExists)
                        {
                            File fileInfo = await _fileHelper.GetFileInfoAsync(installedAppInfo.ImageUrl);
                            appImageFileInfo.FileName = fileInfo.FileName;
                            appImageFileInfo.FileType = fileInfo.FileType;
                            appImageFileInfo.FileData = fileInfo.FileData;
                        }
            }
            //Getting Role names
            if (!string.IsNullOrEmpty(installedAppInfo.RoleIds))
            {
                    // RoleIds is a pipe-separated list of numeric role ids, e.g. "0|12" gives
                    // ["0","12"]; Convert.ToInt64 throws on any part that is not a number,
                    // including an empty part from a trailing pipe.
                    string[] roleids = installedAppInfo.RoleIds.Split('|');
                    for (var i = 0; i < roleids.Length; i++)
                    {
                        long roleid = Convert.ToInt64(roleids[i]);
                        // A role id of zero is not looked up and is exported as the literal name
                        // "All", so "0|12" yields "All" followed by the name of role 12.
                        if (roleid == 0)
                        {
                            rolenames.Add("All");
                        }
                        else
                        {
                            SelectResponse<Role> roleinfo = await _identityManager.GetRoleAsync(srequest, roleid);
                            // A role id that no longer resolves to a role is dropped from the
                            // exported names without adding an error.
                            if (roleinfo.Result != null)
                                rolenames.Add(roleinfo.Result.RoleName);
                        }
                    }
            }
            //Getting ParentAppInfo
                SelectResponse<InstalledApp> parentappinfo = new SelectResponse<InstalledApp>();
                // ParentAppId zero means no parent; the response then stays as constructed with a
                // null Result, which later becomes a UniqueKey built from an empty string.
                if (installedAppInfo.ParentAppId != 0)
                {
                    parentappinfo = await GetInstalledAppAsync(srequest, installedAppInfo.ParentAppId);
                }
            //Getting App View Permission
                SelectResponse<AppPermission> apppermissiondata = await GetAppPermissionAsync(srequest, installedAppInfo.AppPermissionId);
                // When the permission record is not found the app's view system name is exported
                // as an empty string rather than failing.
                string appviewsytemname = apppermissiondata.Result == null ? "" : apppermissiondata.Result.SystemName;
            //Getting Dependent Apps
                var dependentuniquekeys = new List<Platform.Keys.UniqueKey>();
                // Fetches the dependency rows for this app; each row's DependentId is another
                // installed app that is resolved to its unique id below.
                SelectResponse<List<Infos.AppDependent>> tDependentappInfo = await GetAppDependentbydependentAsync(srequest, InstalledAppId, 1);
                List<Infos.AppDependent> dependentappInfo = tDependentappInfo.Result;
                foreach (var item in dependentappInfo)
                {
                    SelectResponse<InstalledApp> appinfo = await GetInstalledAppAsync(srequest, item.DependentId);
                    // Dependencies are exported by UniqueId rather than by numeric id, since
                    // numeric ids are local to the installation being read.
                    dependentuniquekeys.Add(new Platform.Keys.UniqueKey(appinfo.Result.UniqueId));
                }
            //Getting ModuleType, Module, DevOrg Info
                Providers.ModuleType moduletype = new Providers.ModuleType();
                Providers.Module module = new Providers.Module();
                Providers.DevOrg devorg = new Providers.DevOrg();
                // Module, module type and dev org are looked up by the names stored on the
                // installed app, not by id; any lookup that finds nothing leaves every field of
                // that export object as an empty string.
                SelectResponse<DevOrgs.Infos.Module> moduleinfo = await _devorgManager.GetModuleAsync(srequest, installedAppInfo.ModuleName);
                SelectResponse<DevOrgs.Infos.ModuleType> moduletypeinfo = await _devorgManager.GetModuleTypeAsync(srequest, installedAppInfo.ModuleTypeName);
                SelectResponse<DevOrgs.Infos.DevOrg> devorginfo = await _devorgManager.GetDevOrgAsync(srequest, installedAppInfo.DevOrgName);

                // RemoteId on each export object takes the source record's VersionGuid; the same
                // mapping is repeated for versions, permissions, stages, series and the other
                // sections below.
                devorg.DevOrgName = devorginfo.Result == null ? "" : devorginfo.Result.DevOrgName;
                devorg.ShortCode = devorginfo.Result == null ? "" : devorginfo.Result.ShortCode;
                devorg.Description = devorginfo.Result == null ? "" : devorginfo.Result.Description;
                devorg.RemoteId = devorginfo.Result == null ? "" : devorginfo.Result.VersionGuid;
                moduletype.ModuleTypeName = moduletypeinfo.Result == null ? "" : moduletypeinfo.Result.ModuleTypeName;
                moduletype.RemoteId = moduletypeinfo.Result == null ? "" : moduletypeinfo.Result.VersionGuid;
                module.ModuleName = moduleinfo.Result == null ? "" : moduleinfo.Result.ModuleName;
                module.ShortCode = moduleinfo.Result == null ? "" : moduleinfo.Result.ShortCode;
                module.Description = moduleinfo.Result == null ? "" : moduleinfo.Result.Description;
                module.RemoteId = moduleinfo.Result == null ? "" : moduleinfo.Result.VersionGuid;

            //Getting App Configuration
            var appconfigurations = new List<Providers.AppConfiguration>();
            // These configuration records are also reused in the forms section, where they decide
            // which forms are exported and how many times.
            SelectResponse<List<Infos.AppConfiguration>> appConfigInfo = await GetAppConfigurationsByAppIdAsync(srequest, installedAppInfo.InstalledAppId);
            foreach(var config in appConfigInfo.Result)
            {
                    // A configuration with no SystemName is reported as an error and skipped, so
                    // it never reaches ExportConfigurationAsync and is not part of the exported
                    // list.
                    if (string.IsNullOrEmpty(config.SystemName))
                    {
                        errors.Add("Error for " + config.SettingName + " -  conguration : Need to select RoleSetting for configuration in "+installedAppInfo.AppTitle+" - app ");
                        continue;
                    }
                    Providers.AppConfiguration appconfigReq = new Providers.AppConfiguration();
                    SelectResponse<Providers.AppConfiguration> configResponse = await ExportConfigurationAsync(srequest, config, installedAppInfo);
                    // Only an Error status is treated as a failure here; the message returned by
                    // the export call is embedded in the gathered error text together with the
                    // setting name and app title.
                    if (configResponse.Status == ResponseStatus.Error)
                    {
                        errors.Add("Error for " + config.SettingName + " -  configuration :" + configResponse.Message + " in " + installedAppInfo.AppTitle + " - app ");
                        continue;
                    }
                    appconfigReq = configResponse.Result;
                    appconfigurations.Add(appconfigReq);
            }

            //Getting VersionInformation
            var versionList = new List<Providers.AppVersion>();
            // The AppId condition is ANDed onto whatever filter srequest already holds and stored
            // back on srequest, so GetVersionsAsync and every later call using srequest run with
            // this condition in place.
            var exp = srequest.Filter();
            exp &= Exp.Eq(Infos.AppVersion.Property.AppId.ToString(), installedAppInfo.InstalledAppId);
            srequest.Filter(exp);
            SelectResponse<List<Infos.AppVersion>> versioninfo = await GetVersionsAsync(srequest);
            foreach(var version in versioninfo.Result)
            {
                var fileInfo = new File();
                    string filePath = "";
                    // Each version points at a document; only its first DocumentFile is used for
                    // the path, and a version whose document is not found keeps an empty path and
                    // exports an empty File.
                    SelectResponse<Document> documentInfo = await _fileManager.GetDocumentAsync(srequest, version.DocumentId);
                    if (documentInfo.Result != null)
                    {
                        DocumentFile filesInfo = documentInfo.Result.DocumentFiles[0];
                        filePath = filesInfo.DocumentFilePath;
                    }
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        var isFileExistsInFileSystem = await _fileHelper.IsFileExistsAsync(filePath);
                        // When the file is on disk its name and type are copied; otherwise only
                        // the file type is taken from the stored document-file record. In neither
                        // case are the file bytes copied into the version export.
                        if (isFileExistsInFileSystem)
                        {
                            var fileData = await _fileHelper.GetFileInfoAsync(filePath);
                            fileInfo.FileName = fileData.FileName;
                            fileInfo.FileType = fileData.FileType;
                        }
                        else
                        {
                            // This fallback reads the document's file list and takes the first
                            // entry's DocumentFileId to fetch the stored record holding the file
                            // type.
                            SelectResponse<List<DocumentFile>> documentFileInfo = await _fileManager.GetDocumentFilesAsync(srequest, version.DocumentId);
                            SelectResponse<Files.Infos.DocumentFileData> info =  await _fileManager.GetBase64DocumentFileAsync(srequest, documentFileInfo.Result[0].DocumentFileId);
                            fileInfo.FileType = info.Result.FileType;
                        }
                    }
                var queryList = new List<Providers.AppVersionQueries>();
                    // One export entry per version, carrying the version number, upgrade flag,
                    // group name and the File built above; its queries are attached once they have
                    // been read.
                    var data = new Providers.AppVersion
                    {
                        VersionNo = version.VersionNo,
                        Description = version.Description,
                        FileInfo = fileInfo,
                        IsUpgrade = version.IsUpgrade,
                        GroupName = version.GroupName,
                        RemoteId = version.VersionGuid
                    };

                    // Queries are read per VersionId, and each becomes a name, query-string and
                    // RemoteId entry under that version, keeping the order the manager returns.
                    SelectResponse<List<Infos.AppVersionQuery>> versionQueries = await GetVersionQueriesAsync(srequest, version.VersionId);
                    foreach (var query in versionQueries.Result)
                    {
                        var req = new Providers.AppVersionQueries
                        {
                            QueryName = query.QueryName,
                            QueryString = query.QueryString,
                            RemoteId = query.VersionGuid
                        };
                        queryList.Add(req);
                    }

                    data.VersionQueries = queryList;
                    versionList.Add(data);
            }

            //Getting App Permission Information
            var apppermissions = new List<Providers.AppPermissions>();
            var approlesettings = new List<Providers.AppRolesettings>();
            SelectResponse<List<AppPermission>> apppermissionlist = await GetAppPermissionsAsync(srequest, installedAppInfo.InstalledAppId);
            // Every permission of the app is exported; role settings are gathered alongside into
            // one flat list that is not grouped per permission.
            foreach (var apppermission in apppermissionlist.Result)
            {
                    var applicablevalues = new List<PermissionLevel>();
                    // ApplicableValues is a pipe-separated list of integers, each cast straight to
                    // PermissionLevel, e.g. "1|3" gives [(PermissionLevel)1, (PermissionLevel)3];
                    // Convert.ToInt32 throws on a part that is not a number.
                    string[] applicableids = apppermission.ApplicableValues.Split('|');
                    foreach (var id in applicableids)
                    {
                        var permission = (PermissionLevel)(Convert.ToInt32(id));
                        applicablevalues.Add(permission);
                    }

                    var apppermissionReq = new Providers.AppPermissions
                    {
                        SettingName = apppermission.SettingName,
                        PermissionLevelId = apppermission.PermissionLevelId,
                        SystemName = new Platform.Keys.UniqueKey(apppermission.SystemName),
                        Description = apppermission.Description,
                        ApplicableValues = applicablevalues,
                        RemoteId = apppermission.VersionGuid
                    };
                    apppermissions.Add(apppermissionReq);
                    // Role settings are keyed by the permission's SystemName, so a permission
                    // without one exports no role settings.
                    if(!string.IsNullOrEmpty(apppermission.SystemName))
                    {
                        SelectResponse<List<AppRoleSetting>> approlesettinginfo = await _identityManager.GetAppRoleSettingsAsync(srequest, apppermission.SystemName);
                        foreach (var approlesetting in approlesettinginfo.Result)
                        {
                            // The role is looked up by name; when it no longer exists the role
                            // setting is still exported, with empty role name, internal role name
                            // and RemoteId.
                            SelectResponse<Role> roleinfo = await _identityManager.GetRoleAsync(srequest, approlesetting.RoleName);
                            var approleReq = new Providers.AppRolesettings
                            {
                                SettingName = approlesetting.SettingName,
                                SettingValue = approlesetting.SettingValue,
                                RoleName = roleinfo.Result == null ? "" : roleinfo.Result.RoleName,
                                InternalRoleName = roleinfo.Result == null ? "" : roleinfo.Result.InternalRoleName,
                                RemoteId = roleinfo.Result == null ? "" : roleinfo.Result.VersionGuid
                            };

                            approlesettings.Add(approleReq);
                        }
                    }

            }

            //Getting AppKeyInfo
                var appkeyreq = new Providers.AppKeys();
                SelectResponse<AppKey> appkeyinfo = await _appkeyManager.GetAppKeyAsync(srequest, installedAppInfo.AppKeyId);
                // appkeyid falls back to zero when no app key is found; the series section below
                // is then queried with zero.
                var appkeyid = appkeyinfo.Result == null ? 0 : appkeyinfo.Result.AppKeyId;
                appkeyreq = new Providers.AppKeys { UniqueId = appkeyinfo.Result == null ? "" : appkeyinfo.Result.UniqueId, RemoteId = appkeyinfo.Result == null ? "" : appkeyinfo.Result.VersionGuid };

            //Getting stage status infromation
            var stagestatuslist = new List<Providers.StageStatus>();
            // Stage statuses are fetched by the app's AppKeyId, not by its InstalledAppId as the
            // stages themselves are.
            SelectResponse<List<Infos.StageStatus>> stagestatusinfo = await _stageManager.GetStageStatusesAsync(srequest, installedAppInfo.AppKeyId);
            foreach(var stagestatus in stagestatusinfo.Result )
            {
                var stagestatusreq = new Providers.StageStatus
                {
                    StageStatusName = stagestatus.StageStatusName,
                    IsSystemGenerated = stagestatus.IsSystemGenerated,
                    RefStatusId = stagestatus.RefStatusId,
                    RemoteId = stagestatus.VersionGuid
                };
                stagestatuslist.Add(stagestatusreq);
            }

            //Getting Stages and StageRoles Information
            var stages = new List<Providers.Stage>();
            var stageroles = new List<Providers.StageRole>();
            var stagereasons = new List<Providers.StageReason>();
            SelectResponse<List<Infos.Stage>> stageInfo = await _stageManager.GetStagesAsync(srequest, installedAppInfo.InstalledAppId);
            var defaultStageRoles = new List<Providers.DefaultStageRole>();
            foreach (var stage in stageInfo.Result)
            {
                    // Each stage's status is resolved separately; a missing status exports
                    // IsSystemGenerated false, RefStatusId zero and an empty status name.
                    SelectResponse<Infos.StageStatus> stageStatusInfo = await _stageManager.GetStageStatusAsync(srequest, stage.StageStatusId);
                    var stageReq = new Providers.Stage
                    {
                        ShortCode = stage.ShortCode,
                        StageIndex = stage.StageIndex,
                        StageName = stage.StageName,
                        ColorCode = stage.ColorCode,
                        Description = stage.Description,
                        IsSystemGenerated = stageStatusInfo.Result != null && stageStatusInfo.Result.IsSystemGenerated,
                        RefStatusId = stageStatusInfo.Result == null ? 0 : stageStatusInfo.Result.RefStatusId,
                        IsDefault = stage.IsDefault,
                        StageUpdatedTable = stage.StageUpdatedTable,
                        IsForward = stage.IsForward,
                        IsBackward = stage.IsBackward,
                        ReasonMandatory = stage.ReasonMandatory,
                        ViewAll = stage.ViewAll,
                        ChangeAll = stage.ChangeAll,
                        StageStatusName = stageStatusInfo.Result == null ? "" : stageStatusInfo.Result.StageStatusName,
                        FormUniqueId = stage.FormUniqueId == null ? "" : stage.FormUniqueId,
                        RemoteId = stage.VersionGuid == null ? "" : stage.VersionGuid,
                        DefaultForAll = stage.DefaultForAll,
                        IsConclusive = stage.IsConclusive,
                        OverDue = stage.OverDue,
                        SuccessPercentage = stage.SuccessPercentage
                    };
                    stages.Add(stageReq);

                    // An IsActive equals 1 condition is ANDed onto srequest's current filter and
                    // stored back on each pass of the stage loop, so the condition is present
                    // again once per stage and stays in place for every later call.
                    exp = srequest.Filter();
                    exp &= Exp.Eq(Infos.StageRole.Property.IsActive.ToString(), 1);
                    srequest.Filter(exp);
                    SelectResponse<List<Infos.StageRole>> stageroleinfo = await _stageManager.GetStageRolesAsync(srequest, stage.StageId);
                    foreach (var stagerole in stageroleinfo.Result)
                    {
                        // Enum.GetName returns null when InternalRoleId is not a defined
                        // InternalRole value, so such a stage role is exported with a null
                        // internal role name.
                        var stageroleReq = new Providers.StageRole
                        {
                            StageName = stagerole.StageName,
                            RoleName = stagerole.RoleName,
                            ChangeStage = stagerole.ChangeStage,
                            ViewStage = stagerole.ViewStage,
                            ExcludeChangeRole = stagerole.ExcludeChangeRole,
                            ExcludeViewRole = stagerole.ExcludeViewRole,
                            InternalRoleName = Enum.GetName(typeof(InternalRole), stagerole.InternalRoleId),
                            RemoteId = stagerole.VersionGuid
                        };
                        stageroles.Add(stageroleReq);
                    }
                    // Default stage roles are collected per stage into one flat list, each
                    // identified by stage name and role name with the same InternalRole name
                    // conversion.
                    SelectResponse<List<Infos.DefaultStageRole>> defaultStageRolesInfo = await _stageManager.GetDefaultStageRolesByStageIdAsync(srequest, stage.StageId);
                    for (var i = 0; i < defaultStageRolesInfo.Result.Count; i++)
                    {
                        var defaultStageRoleReq = new Providers.DefaultStageRole
                        {
                            StageName = defaultStageRolesInfo.Result[i].StageName,
                            RoleName = defaultStageRolesInfo.Result[i].RoleName,
                            InternalRoleName = Enum.GetName(typeof(InternalRole), defaultStageRolesInfo.Result[i].InternalRoleId),
                            IsExclude = defaultStageRolesInfo.Result[i].IsExclude
                        };
                        defaultStageRoles.Add(defaultStageRoleReq);
                    }
                    // Reasons are read per stage id and added to one flat list; each carries its
                    // StageName so it can be matched back to a stage.
                    SelectResponse<List<Infos.StageReason>> stagereasoninfo = await _stageManager.GetStageReasonsAsync(srequest, stage.StageId);

                    foreach (var stagereason in stagereasoninfo.Result)
                    {
                        var stageroleReq = new Providers.StageReason
                        {
                            StageName = stagereason.StageName,
                            Reason = stagereason.Reason,
                            ReasonType = stagereason.ReasonType,
                            RemoteId = stagereason.VersionGuid
                        };
                        stagereasons.Add(stageroleReq);
                    }
            }

            //Getting Series Information
            var seriesReq = new List<Providers.Series>();
                // Series are found through the app key id read earlier, so all series tied to that
                // key are candidates.
                SelectResponse<List<Series.Infos.Series>> seriesInfo = await _seriesManager.GetSeriesbyAppkeyAsync(srequest, appkeyid);
                foreach (var series in seriesInfo.Result)
                {
                    var seriesformats = new List<Providers.SeriesFormat>();
                    // When series export is disabled, the candidate list is narrowed to series
                    // whose name equals the app title once all spaces are removed from both. For
                    // example, the title "Sales Order" keeps a series named "SalesOrder" and drops
                    // one named "Invoice".
                    if (!installedAppInfo.EnableSeriesExport)
                    {
                        if (seriesInfo.Result.Count > 0)
                        {
                            //Get the series which match the series name with respect to the application name.
                            var appTitle = installedAppInfo.AppTitle.Replace(" ", string.Empty);
                            // The comparison is case-sensitive and only ordinary spaces are
                            // removed, so "sales order" would not match "Sales Order".
                            var defaultSeriesData = seriesInfo.Result.Select(s => new { SeriesName = s.SeriesName.Replace(" ", string.Empty), s.SeriesId }).Where(w => w.SeriesName.Equals(appTitle)).ToList();
                            // Reassigning Result does not change the list the outer foreach is
                            // enumerating, which holds the original series; repeating the
                            // narrowing on later passes gives the same list again.
                            seriesInfo.Result = seriesInfo.Result.Where(w => defaultSeriesData.Any(a => a.SeriesId == w.SeriesId)).ToList();
                        }
                    }
                    // Because the loop still walks every original series, this membership test is
                    // what leaves out series dropped by the narrowing; with series export enabled,
                    // every series passes.
                    if (seriesInfo.Result.Any(s => s.SeriesId == series.SeriesId))
                    {
                        // The formats of a kept series are copied field by field, including
                        // LastNumber and the date range.
                        SelectResponse<List<Series.Infos.SeriesFormat>> seriesformatInfo = await _seriesManager.GetSeriesFormatsAsync(srequest, series.SeriesId);
                        foreach (var format in seriesformatInfo.Result)
                        {
                            var formatReq = new Providers.SeriesFormat
                            {
                                SeriesFormatName = format.seriesformat,
                                StartingNumber = format.StartingNumber,
                                NumberSize = format.NumberSize,
                                FromDate = format.FromDate,
                                ToDate = format.ToDate,
                                IsToDateUndefined = format.IsToDateUndefined,
                                LastNumber = format.LastNumber,
                                NumberPrefix = format.NumberPrefix,
                                RemoteId = format.VersionGuid
                            };
                            seriesformats.Add(formatReq);
                        }
                        var serReq = new Providers.Series
                        {
                            SeriesName = series.SeriesName,
                            Description = series.Description,
                            SeriesFormats = seriesformats,
                            SeriesType = series.SeriesType,
                            IsRandom = series.IsRandom,
                            RemoteId = series.VersionGuid,
                            StatusId = series.StatusId,
                        };
                        seriesReq.Add(serReq);
                    }
                }

            //Getting Main List Report
            SelectResponse<Report> reportInfo = await _reportManager.ExportReportAsync(srequest, installedAppInfo.ReportId, installedAppInfo.UniqueId);
            // Both Error and Exception statuses count as failure for the main list report;
            // reportInfo.Result is still used later for the report key and the Report field.
            if (reportInfo.Status == ResponseStatus.Error || reportInfo.Status == ResponseStatus.Exception)
            {
                errors.Add("Error while exporting main list report : " + reportInfo.Message + " in " + installedAppInfo.AppTitle +" - app ");
            }

            //Getting DocType Information
            SelectResponse<DocType> doctype = await _docTypeManager.GetDocTypeAsync(srequest, installedAppInfo.DefaultDocTypeId);
            // Exports the table data of the app's doc types; IsDuplicate is passed through here
            // and nowhere else in this method.
            SelectResponse<List<Doctype>> doctypeinfo = await _docTypeManager.ExportTableDataAsync(srequest, InstalledAppId, 0, IsDuplicate, true);
            // The form manager is resolved from the dependency container at this point rather than
            // taken from a field.
            var formmanager = DependencyConfig.Resolve<Platform.Forms.Managers.IFormManager>();
            var Forms = new List<FormExport>();
            SelectResponse<List<Platform.Forms.Infos.Form>> formsinfo = await formmanager.GetFormsByInstalledAppIdAsync(srequest, installedAppInfo.InstalledAppId);
            foreach (var form in formsinfo.Result)
            {
                    // Configurations read earlier are matched to each form by FormId to decide how
                    // that form is exported.
                    var appcon = appConfigInfo.Result.FindAll(x => x.FormId == form.FormId);
                    if (appcon.Count > 0 )
                    {
                         foreach(var appconfig in appcon)
                         {
                            // Only configurations with SettingUrlType 1 and a non-zero FormId
                            // export the form, once per such configuration. A form with matching
                            // configurations but none of this type is not exported at all.
                            if (appconfig.SettingUrlType == 1 && appconfig.FormId != 0)
                            {
                                FormExport forminfo = await formmanager.ExportFormAsync(srequest, installedAppInfo.InstalledAppId, appconfig.UniqueId, appconfig.FormId);
                                // AppConfigType zero leaves the form's AppConfigType as
                                // ExportFormAsync returned it; any other value is written as its
                                // AppConfigType enum name.
                                if(appconfig.AppConfigType != 0)
                                {
                                    forminfo.AppConfigType = Enum.GetName(typeof(AppConfigType), appconfig.AppConfigType);
                                }
                                Forms.Add(forminfo);
                            }
                         } 
                    }
                    else
                    {
                        // A form no configuration refers to is exported once, with a null
                        // configuration unique id.
                        var forminfo = await formmanager.ExportFormAsync(srequest, installedAppInfo.InstalledAppId, null, form.FormId);
                        Forms.Add(forminfo);
                    }
            }

            //Getting DocPropertyActionProvider
            SelectResponse<List<Platform.Forms.Infos.DocPropertyActionProvider>> docpropactionproviders = await _docTypeManager.DocPropertyActionProvidersAsync(srequest, installedAppInfo.InstalledAppId);
            var docpropertyactionproviders = new List<Platform.Forms.Providers.DocPropertyActionProviderExport>();
                // A null or empty result leaves the list empty; each action type integer is cast
                // directly to the DocPropertyActionProvider enum.
                if (docpropactionproviders.Result != null && docpropactionproviders.Result.Count > 0)
                {
                    foreach (var docpropactionprovider in docpropactionproviders.Result)
                    {
                        var docpropertyactionprovider = new Platform.Forms.Providers.DocPropertyActionProviderExport
                        {
                            ActionName = docpropactionprovider.ActionName,
                            ActionIndex = docpropactionprovider.ActionIndex,
                            ActionType = (Platform.Forms.Enums.DocPropertyActionProvider)docpropactionprovider.ActionType,
                            ControllerClass = docpropactionprovider.ControllerClass,
                            DocPropertyUniqueId = docpropactionprovider.DocPropertyUniqueId,
                            DocTypeTableName = docpropactionprovider.DocTypeTableName,
                            InstalledAppUniqueId = docpropactionprovider.InstalledAppUniqueId,
                            RemoteId = docpropactionprovider.VersionGuid,
                            ActionProviderUniqueId = docpropactionprovider.ActionProviderUniqueId
                        };
                        docpropertyactionproviders.Add(docpropertyactionprovider);
                    }
                }

            //Getting Portlets Information
            var __portletmanager = DependencyConfig.Resolve<IPortletManager>();
                // Only an Error status from the portlet export is recorded; the returned Result
                // goes into the App unchanged either way.
                SelectResponse<List<Portlet>> portletinfo = await __portletmanager.ExportAppPortletsAsync(srequest, InstalledAppId);
                if (portletinfo.Status == ResponseStatus.Error)
                    errors.Add("Errors for Portlets : " + portletinfo.Message + " in " + installedAppInfo.AppTitle + " - app ");

            //Getting DataApis
            var dataapis = new List<DataSources.Providers.DataApi>();
            SelectResponse<List<Platform.DataSources.Infos.DataApi>> dataapiinfo = await _idataapiManager.GetDataApisAsync(srequest, InstalledAppId);
            // Each data API is listed first and then exported one at a time by its DataApiId.
            for(var i=0;i<dataapiinfo.Result.Count;i++)
            {
                DataSources.Providers.DataApi apiinfo = await _idataapiManager.ExportDataApiAsync(srequest, dataapiinfo.Result[i].DataApiId);
                dataapis.Add(apiinfo);
            }

            //Getting Portability Providers
            var portabilityproviders = new List<Portability.Providers.PortabilityProvider>();
            {
                SelectResponse<List<Platform.Portability.Infos.PortabilityProvider>> portproviders = await _iportabilityManager.GetPortabilityProvidersAsync(srequest, installedAppInfo.InstalledAppId);
                                if (portproviders.Result != null && portproviders.Result.Count > 0)
                                {
                                    foreach (var provider in portproviders.Result)
                                    {
                                            // BuildProviderDataAsync returns a list per provider
                                            // id, and only its first element is kept; an empty
                                            // list would throw at the index.
                                            List<Portability.Providers.PortabilityProvider> portabilityprovider = await _iportabilityManager.BuildProviderDataAsync(srequest, provider.PortabilityProviderId);
                                            portabilityproviders.Add(portabilityprovider[0]);
                                    }
                                }
            }

            //Getting Integrations
            var Integrations = new List<Platform.Integrations.Providers.Provider>();
            {
                // Unlike the earlier filters, this assignment replaces srequest's filter with only
                // the InstalledAppId condition, dropping the AppId and IsActive conditions added
                // above.
                exp = Exp.Eq(Platform.Integrations.Infos.Provider.Property.InstalledAppId.ToString(), installedAppInfo.InstalledAppId);
                srequest.Filter(exp);
                SelectResponse<List<Platform.Integrations.Infos.Provider>> integrationsInfo = await _providerManager.GetProvidersAsync(srequest);
                for (var i=0; i<integrationsInfo.Result.Count; i++)
                {
                    var integratorInfo = await _providerManager.ExportAsync(srequest, integrationsInfo.Result[i].ProviderId, true);
                    // The export result is cast with 'as', so a result that is not an integrations
                    // Provider is added to the list as null.
                    Integrations.Add(integratorInfo.Result as Platform.Integrations.Providers.Provider);
                }
            }

            string docpropertyuniqueid = string.Empty;
            //Gettting LockApplied DocPropertyUniqueId
            if (installedAppInfo.IsSystemLock && installedAppInfo.LockAppliedOn != 0)
            {
                // A lock property is resolved only when the app is system-locked and LockAppliedOn
                // holds a non-zero property id.
                SelectResponse<DocProperty> lockappliedpropertyinfo = await _docTypeManager.GetDocPropertyByDocProperyIdAsync(srequest, installedAppInfo.LockAppliedOn);
                // The property's DocPropertyName is what is exported as the lock property unique
                // id; if the property is not found the value stays empty.
                docpropertyuniqueid = lockappliedpropertyinfo.Result != null ? lockappliedpropertyinfo.Result.DocPropertyName : docpropertyuniqueid;
            }

            //Error Handling
            if (errors.Count > 0)
            {
                // All gathered messages are joined with "; " and a newline, e.g. two failures give
                // "msgA; \nmsgB".
                string errorString = string.Join("; \n", errors);
                // Any gathered error discards all the data collected above and returns this single
                // error response with code "404" instead of the App.
                return SelectResponse<App>.CreateErrorResponse("404", errorString);
            }

            //AppRequest Building
            var appReq = new App
            {
                DevOrg = devorg,
                ModuleExport = module,
                ModuleTypeExport = moduletype,
                AppTitle = installedAppInfo.AppTitle,
                Description = installedAppInfo.Description,
                AppIndex = appindex,
                AppColor = installedAppInfo.AppColor,
                AppUniqueId = installedAppInfo.UniqueId,
                IsSystemLock = installedAppInfo.IsSystemLock,
                LockPropertyUniqueId = docpropertyuniqueid,
                ReportUniqueKey = new Platform.Keys.UniqueKey(reportInfo.Result == null ? string.Empty : reportInfo.Result.UniqueId),
                TemplateText = installedAppInfo.TemplateText,
                DefaultWidgetId = installedAppInfo.DefaultWidgetId,
                HeaderText = installedAppInfo.HeaderText,
                DefaultWidgetTemplateText = installedAppInfo.DefaultWidgetTemplateText,
                DefaultWidgetParameters = installedAppInfo.DefaultWidgetParameters,
                IsDynamic = installedAppInfo.IsDynamic,
                IsInstalled = installedAppInfo.IsInstalled,
                AppImage = installedAppInfo.AppImage,
                AppProviderTypeId = installedAppInfo.AppProviderTypeId,
                BgColor = installedAppInfo.BgColor,
                CompanyName = installedAppInfo.DevOrgName,
                IconName = installedAppInfo.IconName,
                Module = installedAppInfo.ModuleName,
                StatusId = installedAppInfo.StatusId,
                SystemName = appviewsytemname,
                EnableStage = installedAppInfo.EnableStage,
                DisplayText = installedAppInfo.DisplayText,
                ReverseText = installedAppInfo.ReverseText,
                RoleNames = rolenames,
                ParentAppUniqueKey = new Platform.Keys.UniqueKey(parentappinfo.Result == null ? string.Empty : parentappinfo.Result.UniqueId),
                ModuleType = installedAppInfo.ModuleTypeName,
                DocTypeUniqueId = doctype.Result != null ? doctype.Result.UniqueId : string.Empty,
                ImageUrl = isFileExists ? installedAppInfo.ImageUrl : string.Empty,
                SvgIconUrl = installedAppInfo.SvgIconUrl,
                AppImageFileData = appImageFileInfo,
                AppVersionNo = installedAppInfo.AppVersion,
                DependentAppUniqueKeys = dependentuniquekeys,
                GroupName = installedAppInfo.AppGroupName,
                EnableSeriesEXport = installedAppInfo.EnableSeriesExport,
                EnablePermissionsExport = installedAppInfo.EnablePermissionsExport,
                EnableBackwardStage = installedAppInfo.EnableBackwardStage,
                AppTypeId = installedAppInfo.AppTypeId,
                AppConfigurations = appconfigurations,
                AppPermissions = apppermissions,
                AppRoleSettings = approlesettings,
                AppKeyUniqueKey = new Platform.Keys.UniqueKey(appkeyinfo.Result == null ? string.Empty : appkeyinfo.Result.UniqueId),
                Appkey = appkeyreq,
                AppDoctypes = doctypeinfo.Result,
                Form = Forms,
                StageStatus = stagestatuslist,
                Stages = stages,
                StageRoles = stageroles,
                DefaultStageRoles = defaultStageRoles,
                StageReasons = stagereasons,
                Series = seriesReq,
                Report = reportInfo.Result,
                AppVersion = versionList,
                Portlets = portletinfo.Result,
                DataApis = dataapis,
                DocPropertyActionProviders = docpropertyactionproviders,
                PortabilityProviders = portabilityproviders,
                RemoteId  = installedAppInfo.VersionGuid,
                Integrations = Integrations
            };
            //Building the success result
            return SelectResponse<App>.CreateSuccessResponse("200", appReq);
        }
    }
}
