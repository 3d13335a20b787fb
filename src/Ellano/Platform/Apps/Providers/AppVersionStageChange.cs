/*
 * Reacts to a change of an app version's stage. OnChangedAsync looks up the old stage, the new
 * stage and the version by its guid, and refuses any move out of Published. It then sets the
 * version's isupgrade flag in ellanoapps_versions to false when the new stage is Published and
 * true otherwise. A lookup that finds nothing returns a 404 error response and leaves the row
 * unchanged.
 */
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers;
namespace Ellano.Platform.Apps.Providers
{
    internal class AppVersionStageChange : BaseManager,IDocPropertyActionProvider
    {

        public string FormActionName => "AppVersionStageChange";

        public string Description => "Appversion StageChange Provider";

        public int ActionType => 2;

        public Keys.UniqueKey UniqueId => Resources.ActionProviders.AppVersionStageChange;

        public string ControllerClass => "Apps.Providers.AppVersionStageChange";

        public async Task<ActionResponse> OnChangedAsync(ActionRequest request, DocPropertyActionObj obj)
        {
            var Versionguid = obj.Versionguid;
            SelectRequest srequest=SelectRequest.FromRequest(request);
            // When either stage id is 0, nothing is looked up or written, and Success is still
            // returned.
            if (obj.OldId!=0 && obj.NewId != 0)
            {
                var _appManager = DependencyConfig.Resolve<IAppManager>();
                var _fileHelper = DependencyConfig.Resolve<IFileHelper>();
                var _stageManager = DependencyConfig.Resolve<IStageManager>();

                long versionId = 0;
                var oldstageinfo = await _stageManager.GetStageAsync(srequest,obj.OldId);
                if (oldstageinfo.Result == null)
                {
                    return ActionResponse.CreateErrorResponse("404", "Stage info doesnot exists");
                }
                var newstageinfo = await _stageManager.GetStageAsync(srequest, obj.NewId);
                if (newstageinfo.Result == null)
                {
                    return ActionResponse.CreateErrorResponse("404", "Stage info doesnot exists");
                }
                srequest.Filter(Exp.Eq("versionguid",obj.Versionguid));
                var versionInfo = await _appManager.GetVersionsAsync(srequest);
                if (versionInfo.Result==null || versionInfo.Result.Count == 0)
                {
                    return ActionResponse.CreateErrorResponse("404", "version info doesn't exists");
                }
                // Only the first version row returned for the guid is updated.
                versionId = versionInfo.Result[0].VersionId;
                // Stage names are matched exactly and case-sensitively. Example: Published to
                // Draft is refused, while Published to Published passes and sets isupgrade to
                // false.
                if (oldstageinfo.Result.StageName == "Published" && newstageinfo.Result.StageName!="Published")
                {
                    return ActionResponse.CreateErrorResponse("404", "Stage cannot be changed from Published");
                }
                bool isUpgrade = true;
                // Example: Draft to Review leaves isupgrade true, while Review to Published sets
                // it to false.
                if (newstageinfo.Result.StageName == "Published")
                {
                    isUpgrade = false;
                }
                var updateVersion_Query = new Update("ellanoapps_versions")
              .Value("isupgrade", isUpgrade)
              .Where(Exp.Eq("versionid", versionId));
                // The update runs with the original action request, not with the filtered select
                // request.
                await _repository.ExecuteAsync(request, updateVersion_Query);
              }

            return ActionResponse.CreateSuccessResponse("Success");
        }

        public Task<ActionResponse> OnChangingAsync(ActionRequest request, DocPropertyActionObj obj)
        {
            return null;
        }
    }
}
