/*
 * Carries a widget design: its name, HTML URL, unique name, image and the layout it belongs to.
 * Its Validate returns null instead of an ActionResponse, so callers get no success or error
 * object from it.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Managers;
using Ellano.Dependency;
using Ellano.Platform.Navigation.Requests;

namespace Ellano.Platform.Navigation.Requests
{
    public class WidgetDesign : BaseRequest, IRequest
    {
        public long WidgetDesignId { get; set; }
        public string WidgetDesignName { get; set; }
        public string HtmlUrl { get; set; }
        public long WidgetLayoutId { get; set; }
        public string UniqueName { get; set; }
        public string ImageUrl { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
