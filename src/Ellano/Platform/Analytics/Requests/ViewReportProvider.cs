/*
 * A serializable request describing a report provider entry. It holds the view name, group,
 * provider class name as a string, report type and filter URL, scoped by TenantId and a string
 * UniqueId, and declares no methods.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    ///<summary>
    ///This Class is used to get View Report data
    ///</summary> 
    [Serializable()]
    public class ViewReportProvider : BaseRequest, IRequest
    {
        public long ReportProviderId { get; set; }
        public string ViewName { get; set; }
        public string GroupName { get; set; }
        public string ProviderClass { get; set; }

        public int ReportTypeId { get; set; }
        public string FilterUrl { get; set; }
        public int TenantId { get; set; }
        public string UniqueId { get; set; }
    }
} 
