/*
 * Bundles, as one serializable request, everything a single service call needs: the service,
 * integrator and provider records with their settings, data API read and write options, the
 * outgoing URL, body, headers and payloads, the parent request and its result, and slots for
 * response data. It only holds state; other code fills and reads its properties.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using DataApi = Ellano.Platform.DataSources.Infos.DataApi;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class ExecuteService : BaseRequest
    {
        public long ServiceIntegratorId { get; set; }
        public Infos.Service ServiceInfo { get; set; }

        public List<Infos.ServiceSetting> ServiceSettings { get; set; }

        public DataApi DataApiInfo { get; set; }

        public Get_ApiOptions Get_Options { get; set; }

        public Set_ApiOptions Set_Options { get; set; }

        /// <summary>
        /// Kept as an untyped list so rows of any shape can be stored.
        /// </summary>
        public List<object> ParentResult { get; set; }

        public string RequestData { get; set; }
        public String RequestUrl { get; set; }
        public object PostData { get; set; }

        public long ResponseServiceId { get; set; }

        public bool IsInternalService { get; set; }

        public List<ExpandoObject> ResponseData { get; set; }

        public String DataApiLogid { get; set; }

        public Infos.ServiceIntegrator ServiceIntegratorInfo { get; set; }

        public object  ParentRequest { get; set; }

        public String RemotePkId { get; set; }

        public List<Infos.ProviderSetting> ProviderSettings { get; set; }

        public bool IsDownload { get; set; }

        public Dictionary<String, object> Headers { get; set; }

        /// <summary>
        /// A single dynamic object for the body; ArrayPayLoad below holds a list of such objects
        /// instead.
        /// </summary>
        public ExpandoObject PayLoad { get; set; }

        public List<ExpandoObject> ArrayPayLoad { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
