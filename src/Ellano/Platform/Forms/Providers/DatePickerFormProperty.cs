using Ellano.Platform.Data;
using System.Threading.Tasks;
namespace Ellano.Platform.Forms.Providers
{
    /// <summary>
    /// Date picker properties keep no extra settings. Save stores nothing and returns success with
    /// an empty string, and the join and export hooks return null.
    /// </summary>
    public class DatePickerFormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            string controljson = string.Empty;
            // Task.Delay(0) returns a task that is already completed, so the method finishes
            // without waiting.
            await Task.Delay(0);
            return ActionResponse<string>.CreateSuccessResponse("success", controljson);
        }
        public override Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            return null;
        }
        public override string Export(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            return null;
        }
    }

}
