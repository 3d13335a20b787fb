/*
 * Serializable pair of a browser's numeric id and its display name.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    [Serializable]
    public class Browser : BaseRequest
    {
        public long BrowserId { get; set; }
        public string BrowserName { get; set; }

    }
}
