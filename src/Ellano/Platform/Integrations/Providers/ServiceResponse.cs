/*
 * Provider-side view of one service response: its key, its ResponseStatus, its message, the
 * property name and value it carries, a linked response service id and a duration.
 */
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Keys;
using System;

namespace Ellano.Platform.Integrations.Providers
{ 
    [Serializable]
public class ServiceResponse:BaseProvider
{
    public UniqueKey UniqueId { get; set; }

    public ResponseStatus ResponseStatus { get; set; }
    
    public string ResponseMessage { get; set; }
    
    public string PropertyName { get; set; }

    public string PropertyValue { get; set; }

    public long ResponseServiceId { get; set; }

    public int Duration { get; set; }

}
}
