/*
 * Takes a log entry from a POST body at api/logs and hands its fields to the shared LogManager
 * instance.
 */
using Microsoft.AspNetCore.Mvc;
using Ellano.Core.Loggers;
using Ellano.Platform.Apis;

namespace Ellano.Platform.Apis
{
    [ApiController]
    [Route("api/logs")]
    public class LogsController : ControllerBase
    {
        [HttpPost]
        public IActionResult Log([FromBody] LogEntry logEntry)
        {
            LogManager.Instance.Log(logEntry.TenantId, logEntry.Severity, logEntry.Message, logEntry.RefId, logEntry.Source);
            // Replies 200 with an empty body once the logging call returns.
            return Ok();
        }
    }
}
