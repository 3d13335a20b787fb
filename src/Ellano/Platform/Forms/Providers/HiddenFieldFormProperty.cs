/*
 * Hidden-field form property that stores no settings. Saving does no work and always reports
 * success with an empty control JSON string, whatever ids or JSON are passed.
 */
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class HiddenFieldFormProperty : FormProperty
    {
        public async override Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            await Task.Delay(0);
            string controljson = string.Empty;
            return ActionResponse<string>.CreateSuccessResponse("success",controljson);
        }
    }
}
