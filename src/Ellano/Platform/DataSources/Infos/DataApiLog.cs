/*
 * Records one call of a data API: the request and response bodies, the status code and text,
 * exception details, tenant, portal, URL and headers, and up to four named reference columns with
 * their values. Unlike the other records here, it derives from NBaseInfo, overrides __TableName,
 * and keys each row by a string DataApiLogId. GetQuery reads the whole
 * ellanodatasources_dataapilog table, and GetDefaultSort lists entries from oldest to newest.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using System;

namespace Ellano.Platform.DataSources.Infos
{
    [Serializable]
    public class DataApiLog : NBaseInfo, IInfo
    {
        public string DataApiLogId { get; set; }
        public string ApiLogItemId { get; set; }
        /// <summary>
        /// DataApiId links the entry to a DataApi row, and ApiName is stored beside it as text.
        /// </summary>
        public long DataApiId { get; set; }
        public string ApiName { get; set; }
        /// <summary>
        /// UniqueId is a long here, whereas the other records in this namespace hold it as a
        /// string.
        /// </summary>
        public long UniqueId { get; set; }
        public string RequestObject { get; set; }
        public int StatusCode { get; set; }
        public string Status { get; set; }
        public string TenantName { get; set; }
        public string RequestUrl { get; set; }
        public long PortalId { get; set; }
        public string ResponseObject { get; set; }
        public string ExceptionMessage { get; set; }
        public string StackTrace { get; set; }
        public string InnerException { get; set; }
        public string ErrorCode { get; set; }
        public int ApiTypeId { get; set; }
        public long ServiceIntegratorId { get; set; }
        public long RefId { get; set; }
        public int RequestTypeId { get; set; }
        public string RequestType { get; set; }
        public string Parameters { get; set; }
        public string IdValue { get; set; }
        public string Identity { get; set; }
        /// <summary>
        /// There are four name/value slots, RefColumnName1 with RefColumnValue1 and so on, so at
        /// most four reference columns can be stored per entry.
        /// </summary>
        public string RefColumnName1 { get; set; }
        public string RefColumnName2 { get; set; }
        public string RefColumnName3 { get; set; }
        public string RefColumnName4 { get; set; }
        public string RefColumnValue1 { get; set; }
        public string RefColumnValue2 { get; set; }
        public string RefColumnValue3 { get; set; }
        public string RefColumnValue4 { get; set; }
        public DateTime createddate { get; set; }
        public string Headers { get; set; }
        public string RemotePkId { get; set; }

        public enum Property
               {
            DataApiLogId
            , ApiLogItemId
            , DataApiId
            , RefId
            , StatusCode
            , RefColumnValue1
            , createddate
            , ResponseObject
            , ExceptionMessage
            ,RemotePkId
            , ApiTypeId
              }
 
        public override string __TableName
        {
            get
            {
                return  "ellanodatasources_dataapilog";
            }
        }

        public override Select GetQuery()
        {
            return new Select("ellanodatasources_dataapilog");
        }


        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            // Ascending on CreatedDate puts the oldest entry first.
            sortList.Add(new Sort("CreatedDate", SortOrder.Ascending));
            return sortList;
        }
    }
}
