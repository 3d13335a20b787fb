/*
 * Groups a report's dynamic filters, found by the report's string unique id, with the data lists
 * they draw on; both lists start null.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Providers;

namespace Ellano.Platform.Analytics.Providers
{
    public class DynamicFilters:BaseProvider
    {
        public string ReportUniqueId { get; set; }

        public List<DynamicFilter> AllDynamicFilters { get; set; }

        public List<DataList> DataLists { get; set; } 
    }
}
