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
        /// Runs three refreshes in a fixed order: form action providers, scan action providers,
        /// then document property action providers. The first step that returns an error stops the
        /// chain, and the later steps do not run. This method opens no transaction, so it does not
        /// undo steps that already succeeded.
        /// </summary>
        [ActionMethodAttribute(ApiName = "refresh action providers", AppName = "platform", Description = "refresh action providers", UniqueName = "ellano_platform_forms_refreshactionproviders", MethodName = "refreshactionproviders", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse> RefreshActionProvidersAsync(ActionRequest request)
        { 
            ActionResponse response = await RefreshFormActionProvidersAsync(request);

            if (response.Status == ResponseStatus.Error)
            {
                // Every step reports failure with the same code "1" and its own message, so only
                // the message tells which step failed.
                return ActionResponse.CreateErrorResponse("1", response.Message);
            }

            response = await RefreshScanActionProvidersAsync(request);

            if (response.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse("1", response.Message);
            }

            response = await doctypeManager.RefreshDocPropertyActionProvidersAsync(request);

            if (response.Status == ResponseStatus.Error)
            {
                return ActionResponse.CreateErrorResponse("1", response.Message);
            }
            // Reached only when all three steps returned a non-error status.
            return ActionResponse.CreateSuccessResponse("Providers successfully configured");
        }
        #endregion
    }
}
