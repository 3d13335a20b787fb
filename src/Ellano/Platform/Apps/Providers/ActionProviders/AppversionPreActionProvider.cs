/*
 * Checks a form submission for an app version before it proceeds. It reads the version id, version
 * number and marketplace id from the request object, loads the marketplace entry through the app
 * manager, and branches on its Typeid. For Typeid 1 it requires a referenced item and rejects a
 * version number already used by another version of that item. For Typeid 2 and 5 it only requires
 * a reference. Otherwise it returns success carrying the request object and the default primary
 * key.
 */
namespace Ellano.Platform.Apps.Providers.ActionProviders
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Threading.Tasks;
    using Ellano.Dependency;
    using Ellano.Platform.Apps.Infos;
    using Ellano.Platform.Apps.Managers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Forms.Providers;
    using Ellano.Platform.Keys;

    internal class AppversionPreActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => "Apps.Providers.ActionProviders.AppverionPreActionProvider";

        public string FormActionName => "AppVersion PreAction Provider";

        public string Description => "AppVersion validation";

        public int ActionType => 1;

        public Ellano.Platform.Keys.UniqueKey UniqueId => Resources.Actions.AppVersionPre;

        /// <summary>
        /// Builds a new empty list on every access.
        /// </summary>
        public List<Ellano.Platform.Keys.UniqueKey> AppliedApps => new List<Ellano.Platform.Keys.UniqueKey>();

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(
          ActionRequest request,
          FormActionProviderObject providerObject)
        {
            SelectRequest selectRequest = SelectRequest.FromRequest((Request)request);
            long defaultPkValue = providerObject.DefaultPKValue;
            var dynamicObject = providerObject.RequestObject;
            // The request object is read as a dictionary, so a missing key below throws rather
            // than yielding null.
            IDictionary<string, dynamic> d = dynamicObject;
            IAppManager manager = DependencyConfig.Resolve<IAppManager>();
            // Values are converted through their string form, so a non-integer id throws a
            // FormatException.
            var versionid = Convert.ToInt64(Convert.ChangeType(d["versionid"].ToString(), typeof(object)).ToString());
            var VersionNumber = Convert.ChangeType(d["VersionNumber"].ToString(), typeof(object));
            var appId = Convert.ToInt64(Convert.ChangeType(d["marketplaceid"].ToString(), typeof(object)).ToString());
            // The Typeid and Refid of this lookup result decide which check runs.
            var resultobj = await manager.GetmarketAsync(selectRequest, appId);
            if (resultobj.Result.Typeid == 1)
            {
                if (resultobj.Result.Refid != 0)
                {
                    SelectResponse<List<AppVersion>> versionList = await manager.GetVersionsAsync(selectRequest, resultobj.Result.Refid);
                    // Stops at the first clash. Example: creating (versionid 0) with number "2.0"
                    // fails if any version has "2.0"; editing version 7 as "2.0" passes over
                    // version 7 itself but fails if version 9 also has "2.0".
                    foreach (var version in versionList.Result)
                    {
                        var versionNo = version.VersionNo;
                        // A versionid of 0 marks a new version, so any match is a duplicate.
                        if (versionid == 0 && Convert.ToString(VersionNumber) == Convert.ToString(versionNo))
                        {
                            return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Version Already Exits For This App with this version number");
                        }
                        else if (Convert.ToString(VersionNumber) == Convert.ToString(versionNo) && versionid != version.VersionId)
                        {
                            return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Version Already Exits For This App with this version number");
                        }
                    }
                }
                else
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Please Choose App");
                }
            }
            else if (resultobj.Result.Typeid == 2)
            {
                if (resultobj.Result.Refid == 0)
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Please Choose Report");
                }
            }
            else if (resultobj.Result.Typeid == 5)
            {
                if (resultobj.Result.Refid == 0)
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Please Choose Dashboard");
                }
            }
            // Reached for any Typeid other than 1, 2 or 5 as well.
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Success", new FormActionResponse()
            {
                Obj = (object)d as ExpandoObject,
                PkValue = defaultPkValue
            });
        }
    }
}
