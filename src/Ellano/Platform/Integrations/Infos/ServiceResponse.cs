/*
 * Reads stored service responses together with their service code and status name. GetQuery reads
 * the response columns under alias sr. It left joins services (s) to get servicecode and response
 * statuses (srs) to get responsestatusname. GetDefaultSort orders the rows by serviceid ascending.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Integrations.Infos
{
    [Serializable]
    public partial class ServiceResponse : BaseInfo, IInfo
    {
        public long ServiceResponseId { get; set; }

        public long ServiceId { get; set; }

        public string PropertyValue { get; set; }
        
        public string UniqueId { get; set; }

        public string PropertyName { get; set; }

        public string ResponseMessage { get; set; }

        public int ResponseStatusId { get; set; }

        public long ResponseServiceId { get; set; }

        public int Duration { get; set; }

        #region IInfo implementation

        public override Select GetQuery()
        {
            string[] columns = { "sr.serviceresponseid", "sr.uniqueid","sr.serviceid",
                                 "sr.propertyname","sr.propertyvalue",
                                                "sr.responsemessage","sr.responsestatusid","sr.responseserviceid","sr.index",
                                 "s.servicecode", "sr.duration", "srs.responsestatusname" };

            // Left outer joins keep a response whose serviceid or responsestatusid has no match;
            // servicecode or responsestatusname is then null instead of the row being dropped.
            var select = new Select("ellanointegrations_serviceresponses sr").Columns(columns).LeftOuterJoin("ellanointegrations_services s", Exp.EqColumns("s.serviceid", "sr.serviceid"))
                                                         .LeftOuterJoin("ellanointegrations_responsestatuses srs", Exp.EqColumns("sr.responsestatusid", "srs.responsestatusid"));

            return select;
        }
        public string __TableName
        {
            get
            {
                return "info_ellanointegrations_serviceresponses";
            }
        }

        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            // Responses of one service sort together, lowest service id first, and the order
            // within a service is left to the database.
            defaultSort.Add(new Sort("serviceid", SortOrder.Asc));

            return defaultSort;
        }

        #endregion
    }
}
