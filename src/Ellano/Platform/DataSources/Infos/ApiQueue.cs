/*
 * Maps rows of the ellanointegrations_apiqueueitems table, each holding a queued API request: its
 * body, headers, tenant and portal, target URL and method name, and a status given both as a
 * number and as text. Up to four reference column name and value pairs tie a queue item to a
 * source record. As in the other info classes, the table name and an unfiltered Select come from
 * NBaseInfo overrides, and the default sort is newest first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Infos
{
    [Serializable]
    public class ApiQueue : NBaseInfo, IInfo
    {
        #region Properties
        /// <summary>
        /// Gets and sets api queue id
        /// </summary>
        [Property(Property.ApiQueueId)]
        [XmlElement(ElementName = "ApiQueueId")]
        public string ApiQueueId { get; set; }

        [XmlElement(ElementName = "RequestObject")]
        public string RequestObject { get; set; }

        [XmlElement(ElementName = "Headers")]
        public string Headers { get; set; }

        [XmlElement(ElementName = "TenantName")]
        public string TenantName { get; set; }

        [XmlElement(ElementName = "PortalId")]
        public long PortalId { get; set; }

        [XmlElement(ElementName = "Identity")]
        public string Identity { get; set; }

        /// <summary>
        /// The element name starts with a lowercase letter ("apiStatusId"), unlike the property;
        /// ApiStatus below carries the status as text alongside this number.
        /// </summary>
        [Property(Property.ApiStatusId)]
        [XmlElement(ElementName = "apiStatusId")]
        public int ApiStatusId { get; set; }

        [Property(Property.ApiStatus)]
        [XmlElement(ElementName = "ApiStatus")]
        public string ApiStatus { get; set; }

        [XmlElement(ElementName = "ResponseStatus")]
        public string ResponseStatus { get; set; }

        [XmlElement(ElementName = "RequestUrl")]
        public string RequestUrl { get; set; }

        /// <summary>
        /// Serializes as lowercase "methodName".
        /// </summary>
        [XmlElement(ElementName = "methodName")]
        public string MethodName { get; set; }

        [Property(Property.RefId)]
        [XmlElement(ElementName = "RefId")]
        public long RefId { get; set; }

        /// <summary>
        /// RefColumnName1 to 4 pair with RefColumnValue1 to 4 by number. Of these, only
        /// RefColumnValue1 has a Property key.
        /// </summary>
        [XmlElement(ElementName = "RefColumnName1")]
        public string RefColumnName1 { get; set; }

        [XmlElement(ElementName = "RefColumnName2")]
        public string RefColumnName2 { get; set; }

        [XmlElement(ElementName = "RefColumnName3")]
        public string RefColumnName3 { get; set; }

        [XmlElement(ElementName = "RefColumnName4")]
        public string RefColumnName4 { get; set; }

        [Property(Property.RefColumnValue1)]
        [XmlElement(ElementName = "RefColumnValue1")]
        public string RefColumnValue1 { get; set; }

        [XmlElement(ElementName = "RefColumnValue2")]
        public string RefColumnValue2 { get; set; }

        [XmlElement(ElementName = "RefColumnValue3")]
        public string RefColumnValue3 { get; set; }

        [XmlElement(ElementName = "RefColumnValue4")]
        public string RefColumnValue4 { get; set; }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Concrete BaseInfo implementation for getting the table name
        /// </summary>
        public override string __TableName
        {
            // The same literal is repeated in GetQuery; both must stay in step.
            get { return "ellanointegrations_apiqueueitems"; }
        }
        /// <summary>
        /// Concrete BaseInfo implementation for getting the select query
        /// </summary>
        public override Select GetQuery()
        {
            string tableName = "ellanointegrations_apiqueueitems";
            return new Select(tableName);
        }

        /// <summary>
        /// This method is used to return the default sort list of the table.
        /// </summary>
        /// <returns>List of sort columns of table.</returns>
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            // The sort column is a literal name for the table's createddate column; no property of
            // this class is tied to it.
            sortList.Add(new Sort("createddate", Ellano.Data.Enums.SortOrder.Descending));
            return sortList;
        }
        #endregion Methods

        #region Enums
        public enum Property
        {
            ApiQueueId,
            ApiStatus,
            ApiStatusId,
            RefId,
            RefColumnValue1,
            createddate
        }
        #endregion Enums
    }
}
