/*
 * Serializable description of a client device, holding the ids of its type, browser, operating
 * system and model alongside their names, plus a flag for whether the client is a mobile app.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    [Serializable]
    public class Device : BaseRequest 
    {
        public long DeviceId { get; set; }
        public int DeviceTypeId { get; set; }
        public long BrowserId { get; set; }
        public long OsId { get; set; }
        public long DeviceModelId { get; set; }
        public string BrowserName { get; set; }
        public string DeviceModelName { get; set; }
        public string DeviceBrandName { get; set; }
        public string OsName { get; set; }
        public bool IsMobileApp { get; set; }
    }
}
