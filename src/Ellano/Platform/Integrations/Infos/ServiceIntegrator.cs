/*
 * Carries one link between a service and an integrator: the source and contact ids, a time
 * interval, the last update date and the IsUpdate and IsTodate flags. It also carries display
 * names for the service provider and the integrator. This class declares no query or default sort;
 * __TableName names the info view it is read from.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Infos
{
    [Serializable]
    public partial class ServiceIntegrator : BaseInfo, IInfo
    {
        public long ServiceIntegratorId { get; set; }

        public long ServiceId { get; set; }

        public long IntegratorId { get; set; }

        public long SourceId { get; set; }

        public long ContactId { get; set; }

        public DateTime LastUpdatedDate { get; set; }

        public int TimeInterval { get; set; }

        /// <summary>
        /// A display name; it is separate from the ServiceId and IntegratorId keys above.
        /// </summary>
        public string ServiceProviderName { get; set; }

        public string IntegratorName { get; set; }

        public int ServiceTypeId { get; set; }

        public bool IsUpdate { get; set; }

        public bool IsTodate { get; set; }

        #region IInfo implementation

        public string __TableName
        {
            get
            {
                return "info_ellanointegrations_serviceintegrators";
            }

        }

        #endregion



    }
}
