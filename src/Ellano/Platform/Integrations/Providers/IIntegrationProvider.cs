/*
 * Declares the contract an integration implementation meets: it exposes its package, API type,
 * unique key and service name, authenticates, and builds or executes service requests.
 * Authenticate is synchronous and returns object, while the request members return Task<dynamic>,
 * so callers must cast or inspect the results. All three methods take the service integrator id,
 * and both request methods also take the service and provider setting lists.
 */
using System;
using System.Collections.Generic;

using Ellano.Platform.Keys;

using Ellano.Platform.Data;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Enums;
using RestSharp;
using RestSharp.Authenticators;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Integrations.Providers;
using System.Xml;
using System.Net.Mail;


namespace Ellano.Platform.Integrations.Providers
{
    public interface IIntegrationProvider
    {
        Package ControllerClass { get; }
        ApiType ApiType { get; }
        UniqueKey UniqueId { get; }
        string ServiceName { get; }


        /// <summary>
        /// Authenticates the Integration to get the token
        /// </summary>
        public object Authenticate(SelectRequest srequest, long ServiceIntegratorId, DateTime LastUpdated, string DefaultSession);

        /// <summary>
        /// Executes the Service Request
        /// </summary>
        public Task<dynamic> ExecuteRequestAsync(SelectRequest selectRequest, List<Infos.ServiceSetting> ServiceSettings, List<Infos.ProviderSetting> ProviderSettings, DateTime LastSyncDate, DateTime toDate, string DataApiLogId, long ServiceIntegratorId, string json, bool isToDate);

        /// <summary>
        /// Build the Service Request
        /// </summary>
        public Task<dynamic> BuildRequestAsync(SelectRequest selectRequest, dynamic postData, List<Infos.ServiceSetting> settings, List<Infos.ProviderSetting> ProviderSettings, DateTime lastSyncDate, string dataApiLogId, long serviceIntegratorId);
    }



}
