/*
 * Text box form property with no stored settings of its own. Saving returns success with an empty
 * JSON string, and Join adds no SQL join and returns null. Export returns null instead of settings
 * JSON, and delete reports success without removing anything.
 */
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Analytics.Providers;
using System.Text.Json;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class TextBoxFormProperty : FormProperty
    {
        public async override Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            string controljson = string.Empty;
            await Task.Delay(0);
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }

        public override Select Join(SelectRequest request, Select sql, string Table, string Column, long FormPropertyId)
        {
            return null;
        }

        public async override Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            await Task.Delay(0);
            return null;
        }

        /// <summary>
        /// Nothing is deleted, and the success response carries a fixed message.
        /// </summary>
        public async override Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            await Task.Delay(0);
            return ActionResponse.CreateSuccessResponse("success", "Method Implemented");
          
        }
    }
}
