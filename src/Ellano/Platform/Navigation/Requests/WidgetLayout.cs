/*
 * Carries a serializable widget layout: name, unique name, configuration page URL and image, plus
 * a PortletId and a long Index.
 */
using System;
using Ellano.Platform.Data;
using Infos = Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Managers;


namespace Ellano.Platform.Navigation.Requests
{
    [Serializable]
    public class WidgetLayout : BaseRequest, IRequest
    {
        public long WidgetLayoutId { get; set; }
        public string WidgetLayoutName { get; set; }
        public string ConfigPageUrl { get; set; }
        public string UniqueName { get; set; }
        public string ImageUrl { get; set; }
        public long PortletId { get; set; }
        public long Index { get; set; }
    }
}
