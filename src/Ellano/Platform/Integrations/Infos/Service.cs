/*
 * Holds the core members of the Service read model: its ids, names, codes, links to a form, report
 * and data API, and its settings. The partial part in Service.JoinedQuery.cs adds the joined
 * query, the default sort and the ToApiService conversion. GetSearchFilter turns SearchText into a
 * LIKE condition on the service name. __TableName returns the same info view name as the Ellano
 * attribute on that other part.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Infos;
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos
{
    /// <summary>
    /// Read model of an integration service, with its settings, form, report and data API.
    /// </summary>
    [Serializable]
    public partial class Service : BaseInfo, IInfo
    {
        public long ServiceId { get; set; }

        public long ProviderId { get; set; }

        /// <summary>
        /// A list of unique ids, whereas ParentServiceId in the other part is a single string.
        /// </summary>
        public List<string> ParentServiceUniqueId { get; set; }   

        public string ResponseServiceUniqueId { get; set; }

        public string ServiceName { get; set; }

        public string ServiceCode { get; set; }

        public string UniqueId { get; set; }

        public  String  BusinessControllerClass { get; set; }

        public string IntegrationUniqueId { get; set; }
        public string SearchText { get; set; }
        public long FormId { get; set; }

        public long ReportId { get; set; } 

        public string WhereClause { get; set; }

        public DataApi DataApiInfo { get; set; }

        public int MethodTypeId { get; set; }

        public int ServiceTypeId { get; set; }

        public long DataApiId { get; set; }

        /// <summary>
        /// ToApiService copies each entry into a new ServiceSetting and derives the type name from
        /// SettingTypeId.
        /// </summary>
        public List<ServiceSetting> ServiceSettings { get; set; }

        public long ResponseServiceId { get; set; }

        public bool IsCustomJson { get; set; }

        public string Url { get; set; }

        public long IntegrationProviderId { get; set; }

        public bool EnableLog { get; set; }
        /// <summary>
        /// An empty or null SearchText adds no condition, so the filter matches everything.
        /// </summary>
        public Exp GetSearchFilter()
        {
            Exp exp = Exp.Empty;
            // The column name comes from Service.Property.ServiceName, so renaming that enum
            // member changes the column being filtered.
            if (!string.IsNullOrEmpty(this.SearchText)) exp &= Exp.Like(Service.Property.ServiceName.ToString(), this.SearchText);
            return exp;
        }
        

        #region IInfo implementation
            public enum Property
            {
                /// <summary>
                /// ProviderId and IntegrationProviderId are separate keys. The joined query matches
                /// the first to ellanointegrations_providers and the second to
                /// ellanointegrations_integrationproviders.
                /// </summary>
                ServiceId, ServiceName,UniqueId,ServiceTypeId,MethodTypeId	,BusinessControllerClass, ProviderId, IntegrationProviderId, StatusId, DataApiId 
            }

        public string __TableName
        {
            get
            {
                return "info_ellanointegrations_services";
            }

        }


        #endregion



    }
}
