/*
 * Replays logged data API calls: it looks up log items matching the caller's filter, then
 * re-executes each by its log id in sequence.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Xml.Serialization;
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Microsoft.Extensions.Configuration;
using System.Dynamic;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        public async Task<ActionResponse> ExecuteFailedApiLogsAsync(ActionRequest request, ExpandoObject obj)
        {
            ((IDictionary<string, object>)obj)["StatusCode"] = 2;
            ActionResponse<string> list = await GetDataApiLogItemsforFilterAsync(request, obj);
            // The lookup yields a JSON array as text, turned into one ExpandoObject per log item.
            List<ExpandoObject> objList = JsonHelper.DeserializeJson(list.Result.ToString(), typeof(List<ExpandoObject>)) as List<ExpandoObject>;
            foreach (ExpandoObject expando in objList)
            {
                IDictionary<string, dynamic> keys = expando;
                // Each replay is awaited before the next starts, so they run in list order.
                var result = await ExecuteFailedApiAsync(request, keys["DataApiLogId"].ToString()); // Execute Failed Logs
            }
            return ActionResponse.CreateSuccessResponse("Completed", null)!;
        }
    }
}
