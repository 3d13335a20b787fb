/*
 * Reads, saves, deletes and exports an installed app's permission settings as part of the
 * AppManager class. Selects narrow the caller's SelectRequest filter with equality tests and
 * return one row through GetSingleAsync. CheckAppPermissionAsync finds the app's view permission
 * and hands its id to the base permission check. Save and delete each open a request transaction
 * and commit or roll back only when they started it, and save reads the stored row back for its
 * response. Export builds one permissions object per app through GetPermissionsAsync and returns
 * the whole set as an XML string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using S=Ellano.Platform.Apps.Infos.InstalledApp.Property;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager
    {
        #region AppPermission

        #region AppPermission Select
        [SelectMethod(ApiName = "get app permission",
           Description = "to get approlesetting by approlesettingid",
           UniqueName = "ellano_navigation_apps_getapppermissionbyapppermissionid",
           PackageName = "ellano", AppName = "platform", ModuleName = "apps",
           MethodName = "getapppermission", ParamName1 = "apppermissionid")]
        public async Task<SelectResponse<AppPermission>> GetAppPermissionAsync(SelectRequest request, long apppermissionid)
        {
            // The id test is built first, so a caller's filter can only narrow the match further
            // and never replace it.
            Exp exp = Exp.Eq(AppPermission.Property.AppPermissionId.ToString(), apppermissionid);
            // With no incoming filter the id test is used alone; otherwise the two are joined with
            // AND.
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<AppPermission>(request);

        }


        /// <summary>
        /// Finds the permission for one app, system name and stage; SaveAppPermissionAsync uses it
        /// to find an existing row to update.
        /// </summary>
        public async Task<SelectResponse<AppPermission>> GetAppPermissionsByStageIdAndSystemNameAsync(SelectRequest request, long InstalledAppId, string SystemName,long StageId)
        {
            // Each equality is added to whatever filter the request already carries, so callers
            // can narrow the lookup further.
            Exp exp = request.Filter();
            exp &= Exp.Eq(AppPermission.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(AppPermission.Property.SystemName.ToString(), SystemName);
            exp &= Exp.Eq(AppPermission.Property.StageId.ToString(), StageId);

            request.Filter(exp);

            return await GetSingleAsync<AppPermission>(request);

        }

        public async Task<SelectResponse<AppPermission>> GetAppPermissionBySettingNameAsync(SelectRequest request, long InstalledAppId,string SettingName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(AppPermission.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(AppPermission.Property.SettingName.ToString(), SettingName);
            
           
            request.Filter(exp);

            return await GetSingleAsync<AppPermission>(request);

        }


        [SelectMethod(ApiName = "Check App Permission", AppName = "platform", Description = "To Check App Permission",
       UniqueName = "ellano_navigation_apps_checkapppermission",
       MethodName = "checkapppermission", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
        public async Task<SelectResponse<PermissionLevel>> CheckAppPermissionAsync(SelectRequest srequest,long InstalledAppId)
        {
            // Zero is treated as no app, and the method skips straight to the error response.
            if (InstalledAppId != 0)
            {
                // Looks up the app's permission for the ViewPermission setting type; its id is
                // what the base check evaluates.
                var viewPermission = await GetAppPermissionAsync(srequest, InstalledAppId, SettingType.ViewPermission.ToString());
                if (viewPermission != null && viewPermission.Result != null)
                {
                    // The base check reads the permission id from the request, so it has to be set
                    // before CheckPermissionAsync runs.
                    srequest.AppPermissionId = viewPermission.Result.AppPermissionId;

                    var res = await base.CheckPermissionAsync(srequest);
                    var o = new SelectResponse<PermissionLevel>();
                    o.Result = res;
                    return o;
                }

            }
            // This response is also returned when the view permission is not found for a non-zero
            // id, with the same message.
            return SelectResponse<PermissionLevel>.CreateErrorResponse("405", "InstalledAppId should not be zero");
        }


        #endregion AppPermission Select


        #region AppPermission Lists and Counts
        public async Task<SelectResponse<List<AppPermission>>> GetAppPermissionsAsync(SelectRequest sRequest)
        {
            return await GetListAsync<AppPermission>(sRequest);
        }
        #endregion AppPermission Lists and Counts


        #region AppPermission Save
        [ActionMethod(ApiName = "save app permissionid",
                Description = "to save app permissionid",
                UniqueName = "ellano_navigation_apps_saveapppermissionid",
                PackageName = "ellano", AppName = "platform", ModuleName = "apps",
                MethodName = "saveapppermissionid")]
        public async Task<ActionResponse<AppPermission>> SaveAppPermissionAsync(ActionRequest request, Requests.AppPermission obj)
        {
            // The transaction may already belong to a caller; StartedLocal tells whether this
            // method should commit it.
            using var requestTrans = await request.BeginTransactionAsync();

            #region Permissions
            #endregion Permissions

            #region Validations
            #endregion Validations

            #region Code
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            AppPermissionEntity entity = new();
           
            // The lookup uses the system name as it arrives, before a new name is generated below.
            var RoleSetting = await GetAppPermissionsByStageIdAndSystemNameAsync(sRequest, obj.InstalledAppId,obj.SystemName.ToString(), obj.StageId);
            var installedappinfo = await GetInstalledAppAsync(sRequest, obj.InstalledAppId);

            string title = installedappinfo.Result.AppTitle.Replace(" ", "");
           
            var oldsystemname = "";
            string objsystemname = obj.SystemName;
            // An id of zero means insert. A non-zero id means update, and the existing row is
            // loaded so its other columns are kept.
            if (obj.AppPermissionId == 0)
            {
                entity.__IsNewEntity = true;
                if (obj.IsFromImport== false)
                {
                    // A permission created by hand gets a unique system name, for example "Can
                    // Edit" becomes "CanEdit_RoleSetting_" plus a new GUID. Imported ones keep the
                    // name from the file.
                    obj.SystemName = obj.SettingName.Replace(" ", "") + "_RoleSetting_" + System.Guid.NewGuid().ToString();
                }
            }
            else
            {
                // If a row already matches this app, system name and stage, its id wins over the
                // id the caller sent.
                entity.__Id = RoleSetting.Result == null ? obj.AppPermissionId : RoleSetting.Result.AppPermissionId;

                entity = await _repository.GetAsync<AppPermissionEntity>(sRequest, entity.__Id);
                entity.__IsNewEntity = false;

                oldsystemname = entity.SystemName;

            }
            string applicablevalues = "";

            // Values are stored pipe-joined as ints, for example [1, 3] gives "1|3|" and then
            // "1|3". With no list, the string form ApplicableValues1 is stored as it is.
            if (obj.ApplicableValues != null)
            {
                foreach (var item in obj.ApplicableValues)
                    applicablevalues += (int)item + "|"; ;

                entity.ApplicableValues = applicablevalues.TrimEnd('|');
            }
            else if (obj.ApplicableValues == null)
                entity.ApplicableValues = obj.ApplicableValues1;

            entity.Description = obj.Description; 
            entity.PermissionLevelId = Convert.ToInt32(obj.PermissionLevelId);
            entity.SettingName = obj.SettingName.ToString();
            entity.StageId = obj.StageId;
            entity.InstalledAppId = obj.InstalledAppId;
            // Spaces are stripped, so "My Name" is stored as "MyName".
            entity.SystemName = obj.SystemName.Replace(" ", "");

            var data = await _repository.SaveAsync(request, entity);

            // Reads the row back through the single select above, so the response carries the read
            // model rather than the entity.
            var Info = await GetAppPermissionAsync(SelectRequest.FromRequest(request), entity.__Id);

            // If an outer caller started the transaction, committing is left to that caller.
            if (requestTrans.StartedLocal)
                await request.CommitTransactionAsync();

            return ActionResponse<AppPermission>.CreateSuccessResponse("App Permission Saved Successfully.", Info.Result);
            #endregion Code
        }

        #endregion AppPermission Save

        #region AppPermission Delete

        [ActionMethod(ApiName = "delete app permission",
               Description = "delete app permission by approlesettingid",
               UniqueName = "ellano_navigation_apps_deleteapppermission",
               PackageName = "ellano", AppName = "platform", ModuleName = "apps",
               MethodName = "deleteapppermission", ParamName1 = "apppermissionid")]
        public async Task<ActionResponse<AppPermission>> DeleteAppPermissionAsync(ActionRequest request, long AppPermissionId)
        {
            using var requestTrans = await request.BeginTransactionAsync();

            try
            {
                #region Validations
                #endregion Validations

                #region Code

                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // Any app configuration that points at this permission through AppRoleSettingId
                // blocks the delete.
                var exp = Exp.Eq(AppConfiguration.Property.AppRoleSettingId.ToString(), AppPermissionId);
                sRequest.Filter(exp);
                var configurationinfo = await GetAppConfigurationsAsync(sRequest);

                // The error names only the first configuration found, even when there are several.
                if (configurationinfo.Result.Count > 0)
                {
                    if(requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<AppPermission>.CreateErrorResponse("417", "App Permision is used in  " + configurationinfo.Result[0].AppTitle + "  app " + configurationinfo.Result[0].SettingName + "  configuration");
                }

                // Role-setting rows are removed first, matched on their apppermissionid column,
                // which is the lower-cased property name.
                EntityOptions entityoptions = new EntityOptions
                {
                    TableName = "ellanopermissions_approlesettings",
                    PkColumn = AppPermission.Property.AppPermissionId.ToString().ToLower(),
                    Id = AppPermissionId
                };

                ActionResponse resp = await _repository.DeleteAsync(request, entityoptions);

                // A failed role-setting delete rolls back and stops before the permission itself
                // is touched.
                if (resp.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<AppPermission>.CreateErrorResponse(null, "App Role Setting Deletion Failed");
                }

                SelectRequest srequest = SelectRequest.FromRequest(request);

                // The permission row is deleted only after its role settings are gone.
                await _repository.DeleteAsync<AppPermissionEntity>(request, AppPermissionId);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<AppPermission>.CreateSuccessResponse("Deleted", null);
                #endregion Code


            }
            catch (Exception ex)
            {
                // Any exception becomes an error response with code "1" and the exception message,
                // after a rollback if this method owns the transaction.
                if(requestTrans.StartedLocal)
                await request.RollbackTransactionAsync();
                return ActionResponse<AppPermission>.CreateErrorResponse("1", "Error : " + ex.Message);
            }
        }

        #endregion AppPermission Delete

        #region  Export

        #region Export AppPermissions
        [SelectMethod(ApiName = "Export AppPermissions", AppName = "platform", Description = "To Export AppRoleAppPermissionssettings",
            UniqueName = "ellano_platform_apps_exportapppermissions",
            MethodName = "exportapppermissions", ModuleName = "apps", PackageName = "ellano",
            ParamName1 = "installedappid", ParamName2 = "isapppermissionexport", ParamName3 = "isstagepermissionexport", ParamName4 = "isportletpermissionexport",
            EnableLog = false)]

        public async Task<SelectResponse> ExportAppPermissionsAsync(SelectRequest srequest, long InstalledAppId
            , bool IsAppPermissionExport
            , bool IsStagePermissionExport
            , bool IsPortletPermissionExport)
        {
            List<Permissions.Providers.Permissions> permissions = new List<Permissions.Providers.Permissions>();
            var permissionsObj = new Permissions.Providers.Permissions();
            // An id of zero exports every enabled app; any other id exports just that app.
            if (InstalledAppId == 0)
            {
                Exp exp = srequest.Filter();
                // The same srequest, still carrying this Enabled filter, is passed to every
                // GetPermissionsAsync call, and that method sets more filters on it.
                exp &= Exp.Eq(S.Enabled.ToString(), 1);
                srequest.Filter(exp);
                var appsList = await GetInstalledAppsAsync(srequest);
                if (appsList.Result != null)
                {
                    // Each app adds one entry, so the XML holds one Permissions element per
                    // enabled app, in list order.
                    for (int i = 0; i < appsList.Result.Count; i++)
                    {
                        permissionsObj = await GetPermissionsAsync(srequest, appsList.Result[i], IsAppPermissionExport, IsStagePermissionExport, IsPortletPermissionExport);
                        if (permissionsObj != null)
                        {
                            permissions.Add(permissionsObj);
                        }
                    }
                }

            }
            else
            {
                var appInfo = await GetInstalledAppAsync(srequest, InstalledAppId);
                if (appInfo.Result == null)
                {
                    // A missing app is the only case that stops the export with an error; an empty
                    // list of apps still serializes.
                    return SelectResponse.CreateErrorResponse("404", "App info doesnot exists");

                }
                permissionsObj = await GetPermissionsAsync(srequest, appInfo.Result, IsAppPermissionExport, IsStagePermissionExport, IsPortletPermissionExport);
                if (permissionsObj != null)
                {
                    permissions.Add(permissionsObj);
                }
            }


            string xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                // The serializer writes the list under an ArrayOfPermissions root, and it is empty
                // when no app qualified.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Permissions.Providers.Permissions>));
                serializer.Serialize(stringWriter, permissions);
                xmlData = stringWriter.ToString();
            }
            // StringWriter reports UTF-16, so the declaration names utf-16; the attribute is
            // removed so the returned string does not claim that encoding.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            XmlDocument xml = new XmlDocument();
            // Reparsing checks that the text is well-formed XML before its markup is returned.
            xml.LoadXml(xmlData);
            return new SelectResponse()
            {
                Result = xml.InnerXml

            };
        }
        #endregion Export AppPermissions
        #endregion Export

        #endregion AppPermission
    }
}
