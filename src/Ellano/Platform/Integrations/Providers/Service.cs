/*
 * Provider-side model of one callable service: name, code, key and RestSharp HTTP method, plus its
 * type, settings, data API, URL and expected responses. It also holds parent keys, a
 * response-service key and paging fields.
 */
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Keys;
using RestSharp;
using System;
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Providers
{
    [Serializable]
    public class Service : BaseProvider
    {
        public List<String> ParentUniqueKeys { get; set; }
        public String ServiceName { get; set; }

        public String ServiceCode { get; set; }
        public bool IsPagination { get; set; }
        public int PageIndex { get; set; }
        public UniqueKey ServiceUniqueId { get; set; }

        public Method MethodType { get; set; }

        public ServiceType ServiceType { get; set; }

        public List<Setting> ServiceSettings { get; set; }

        
        public DataApi DataApi { get; set; }        

        /// <summary>
        /// Kept as a UniqueKey here; the request model holds the same link both as a string and as
        /// a long id.
        /// </summary>
        public UniqueKey ResponseServiceUniqueId { get; set; }
        public bool IsCustomJson { get; set; }

        public string Url { get; set; }

       public List<ServiceResponse> ServiceResponses { get; set; }

        public UniqueKey IntegrationProviderUniqueId { get; set; }


    }
}
