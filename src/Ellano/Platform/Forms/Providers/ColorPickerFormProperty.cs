/*
 * Handles the color picker field type by answering each settings call without touching storage or
 * any manager. It reads none of its arguments and keeps no state, so its methods can be called in
 * any order.
 */
using Ellano.Platform.Data;
using System.Threading.Tasks;
namespace Ellano.Platform.Forms.Providers
{
    /// <summary>
    /// The color picker stores no extra settings; both save paths succeed with an empty string and
    /// export returns null.
    /// </summary>
    public class ColorPickerFormProperty : FormProperty
    {
        public override ActionResponse<string> Save(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            string controljson = "";
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            string controljson = string.Empty;
            // Awaiting a zero delay only keeps the method asynchronous; the result matches the
            // synchronous Save.
            await Task.Delay(0);
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
        public override Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            // Null comes back in place of the query, so this field type adds no joined column.
            return null;
        }
        public override string Export(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            return null;
        }
    }
}
