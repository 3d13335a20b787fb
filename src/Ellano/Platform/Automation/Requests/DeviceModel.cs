/*
 * Serializable record of a device model: its numeric id, model name and brand name.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    [Serializable]
    public class DeviceModel : BaseRequest
    {
        public long DeviceModelId { get; set; }
        public string DeviceModelName { get; set; }
        public string DeviceBrandName { get; set; }
    }
}
