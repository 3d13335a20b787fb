/*
 * Request shape for saving one service response: the service and response-service ids, property
 * name and value, message, status id, duration and an index.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class ServiceResponse : BaseRequest
    {
        public long ServiceResponseId { get; set; }
        public long ServiceId { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
        public string ResponseMessage { get; set; }
        public int ResponseStatusId { get; set; }
        public string UniqueId { get; set; }
        public long ResponseServiceId { get; set; }
        public int Duration { get; set; }
        public int Index { get; set; }
    }
}
