/*
 * Partial request that links a widget key string to an app through integer ids.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public partial class AppWidgetKey : BaseRequest, IRequest
    {
        public int AppWidgetKeyId { get; set; }
        public int AppId { get; set; }
        public string WidgetKey { get; set; }
    }
}
