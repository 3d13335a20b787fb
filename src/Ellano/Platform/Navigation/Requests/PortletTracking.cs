/*
 * Records a tracking entry tying a portlet, by id and name, to a contact and a time; marked
 * Serializable.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    [Serializable]
    public class PortletTracking : BaseRequest, IRequest
    {
        public long PortletId { get; set; }
        public string PortletName { get; set; }
        public DateTime TrackTime { get; set; }
        public long ContactId { get; set; }
    }
}
