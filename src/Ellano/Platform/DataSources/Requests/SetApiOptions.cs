/*
 * Carries the payload of a write request: one dynamic record in Data, or several in ListData.
 */
using System.Collections.Generic;
using System.Dynamic;

namespace Ellano.Platform.DataSources.Requests
{
    public class SetApiOptions : ApiOptions
    {
        public ExpandoObject Data { get; set; }

        public List<ExpandoObject> ListData { get; set; }
    }
}
