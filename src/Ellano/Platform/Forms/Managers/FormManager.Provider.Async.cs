/*
 * Registers action providers by scanning loaded types for the form and scan provider interfaces
 * and storing one row per provider, keyed by the provider's unique id. RefreshActionProvidersAsync
 * is the entry point. It refreshes form providers, then scan providers, then asks the doc type
 * manager to refresh doc property providers, and it stops at the first error. The two private
 * refresh methods build an ActionProviderEntity from each provider instance and pass it to
 * SaveActionProviderAsync, which chooses between insert and update. Because of this, running the
 * refresh again updates rows in place rather than adding duplicates.
 */
using System;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Core;
using Ellano.Data;
using Ellano.Platform.Analytics;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Requests;
using Ellano.Platform.Objects;
using Ellano.Platform.Objects.Forms.Requests;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano;
using System.Dynamic;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Common.Managers;
using System.Text.Json;
using Newtonsoft.Json;
using Ellano.Platform.Apps.Infos;
namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager
    {

        #region form actions
        /// <summary>
        /// A failing step becomes an error with code "1" and that step's message. Steps that
        /// already ran are not undone here, because this method opens no transaction.
        /// </summary>
        [ActionMethodAttribute(ApiName = "refresh action providers", AppName = "platform", Description = "refresh action providers", UniqueName = "ellano_platform_forms_refreshactionproviders", MethodName = "refreshactionproviders", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse> RefreshActionProvidersAsync(ActionRequest request)
        { 
            ActionResponse response = await RefreshFormActionProvidersAsync(request);

            if (response.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse("1", response.Message);
            }

            response = await RefreshScanActionProvidersAsync(request);

            if (response.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse("1", response.Message);
            }

            // Doc property providers are saved by the doc type manager, after the two local kinds.
            response = await doctypeManager.RefreshDocPropertyActionProvidersAsync(request);

            if (response.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse("1", response.Message);
            }
            // Success is reported only when all three steps returned a non-error status.
            return ActionResponse.CreateSuccessResponse("Providers successfully configured");
        }
        #endregion

        /// <summary>
        /// Stores every form action provider found by reflection (see SaveActionProviderAsync).
        /// </summary>
        private async Task<ActionResponse> RefreshFormActionProvidersAsync(ActionRequest request)
        {
            // Each provider type is instantiated once to read its metadata. The first failed save
            // stops the loop and returns that error unchanged, and providers saved before it stay
            // saved.
            foreach (var type in reflectionHelper.FindClassesOfType<IFormActionProvider>())
            {
                // The true argument lets Activator use a non-public parameterless constructor. A
                // type without any parameterless constructor throws here.
                var provider = (IFormActionProvider)Activator.CreateInstance(type, true);
                // AppliedApps is stored comma-joined, so ["crm", "hr"] becomes "crm,hr", and a
                // null list stays null.
                var response = await SaveActionProviderAsync(request, new ActionProviderEntity
                {
                    ActionName = provider.FormActionName,
                    Description = provider.Description,
                    UniqueId = provider.UniqueId.ToString(),
                    ControllerClass = provider.ControllerClass,
                    AppliedApps = provider.AppliedApps == null ? null : string.Join(",", provider.AppliedApps),
                    ActionType = provider.ActionType,
                    ActionProviderType = (int)Enums.ActionProviderType.FormActionProvider
                });
                if (response.Status == ResponseStatus.Error)
                    return response;
            }
            return ActionResponse.CreateSuccessResponse("Form action providers configured");
        }

        /// <summary>
        /// Stores every scan action provider found by reflection; its Assembly is the controller
        /// class.
        /// </summary>
        private async Task<ActionResponse> RefreshScanActionProvidersAsync(ActionRequest request)
        {
            foreach (var type in reflectionHelper.FindClassesOfType<IScanActionProvider>())
            {
                // Scan providers set no AppliedApps, so that column keeps the entity's default.
                var provider = (IScanActionProvider)Activator.CreateInstance(type, true);
                var response = await SaveActionProviderAsync(request, new ActionProviderEntity
                {
                    ActionName = provider.ScanActionName,
                    Description = provider.Description,
                    UniqueId = provider.UniqueId.ToString(),
                    ControllerClass = provider.Assembly,
                    ActionType = provider.ActionType,
                    ActionProviderType = (int)Enums.ActionProviderType.ScanActionProvider
                });
                if (response.Status == ResponseStatus.Error)
                    return response;
            }
            return ActionResponse.CreateSuccessResponse("Scan action providers configured");
        }

        /// <summary>
        /// Stores an action provider in ellano_actionproviders: the row with its unique id is
        /// updated, else one is added. Form, doc property and scan action providers share the
        /// table, told apart by ActionProviderType; nothing is deleted.
        /// </summary>
        internal static async Task<ActionResponse> SaveActionProviderAsync(ActionRequest request, ActionProviderEntity provider)
        {
            // The method is static, so the form manager is resolved from the container. The lookup
            // by UniqueId decides between insert and update.
            var stored = await DependencyConfig.Resolve<IFormManager>().GetActionProviderByUnqueIdAsync(SelectRequest.FromRequest(request), provider.UniqueId);
            // __IsNewEntity and __Id are set together from the lookup, so a matched provider is
            // saved onto its existing row instead of as a second row with the same unique id.
            provider.__IsNewEntity = stored.Result == null;
            if (stored.Result != null)
                provider.__Id = stored.Result.ActionProviderId;
            var result = await _repository.SaveAsync(request, provider);
            // Failures use code "417" and prefix the action name, as in "MyAction : message", so
            // the caller can tell which provider failed.
            if (result.Status != ResponseStatus.Success)
                return ActionResponse.CreateErrorResponse("417", provider.ActionName + " : " + result.Message);
            // The saved row's id is returned with the success response.
            return ActionResponse.CreateSuccessResponse("Action provider saved", result.Result.__Id);
        }
    }
}
