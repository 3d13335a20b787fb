/*
 * Serializable request that links an app provider to a connected app with a URL; its Validate
 * returns null and checks nothing.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable]

    public class LinkedApp : BaseRequest, IRequest
    {
        public long LinkedAppId { get; set; }
        public long AppProviderId { get; set; }
        public long ConnectedAppId { get; set; }
        public string Url { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
