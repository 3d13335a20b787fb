/*
 * Maps one row of the ellanodatasources_apilogitems table to a serializable object that records a
 * single API call: its request and response bodies, headers, status, error details, and references
 * back to the calling API and record. The NBaseInfo overrides supply the table name and an
 * unfiltered Select over that table. GetDefaultSort orders rows newest first. Most XML element
 * names match their property names, except Status and StatusCode, which serialize as lowercase
 * "status" and "statuscode".
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Infos
{
    /// <summary>
    /// Properties carrying a Property attribute are keyed by a member of the nested Property enum;
    /// the others carry only an XML element name.
    /// </summary>
    [Serializable]
    public class ApiLogItem : NBaseInfo, IInfo
    {
        #region Properties
        /// <summary>
        /// Gets and sets data api log id
        /// </summary>
        [Property(Property.DataApiLogId)]
        [XmlElement(ElementName = "DataApiLogId")]
        public string DataApiLogId { get; set; }

        [Property(Property.ApiLogItemId)]
        [XmlElement(ElementName = "ApiLogItemId")]
        public string ApiLogItemId { get; set; }
        /// <summary>
        /// Gets and sets data api id
        /// </summary>
        [Property(Property.DataApiId)]
        [XmlElement(ElementName = "DataApiId")]
        public long DataApiId { get; set; }


        [XmlElement(ElementName = "ApiName")]
        public string ApiName { get; set; }

        [XmlElement(ElementName = "UniqueId")]
        public long UniqueId { get; set; }

        [XmlElement(ElementName = "RequestObject")]
        public string RequestObject { get; set; }

        /// <summary>
        /// The lowercase element names here and on StatusCode are what XML readers and writers must
        /// use, not the property names.
        /// </summary>
        [XmlElement(ElementName = "status")]
        public string Status { get; set; }

        [XmlElement(ElementName = "statuscode")]
        public int StatusCode { get; set; }

        [XmlElement(ElementName = "TenantName")]
        public string TenantName { get; set; }

        [XmlElement(ElementName = "RequestUrl")]
        public string RequestUrl { get; set; }

        [XmlElement(ElementName = "PortalId")]
        public long PortalId { get; set; }

        [Property(Property.ResponseObject)]
        [XmlElement(ElementName = "ResponseObject")]
        public string ResponseObject { get; set; }

        [XmlElement(ElementName = "ExceptionMessage")]
        public string ExceptionMessage { get; set; }

        [XmlElement(ElementName = "StackTrace")]
        public string StackTrace { get; set; }

        [XmlElement(ElementName = "InnerException")]
        public string InnerException { get; set; }

        [XmlElement(ElementName = "ErrorCode")]
        public string ErrorCode { get; set; }

        [XmlElement(ElementName = "ApiTypeId")]
        public int ApiTypeId { get; set; }

        [XmlElement(ElementName = "ServiceIntegratorId")]
        public long ServiceIntegratorId { get; set; }

        [Property(Property.RefId)]
        [XmlElement(ElementName = "RefId")]
        public long RefId { get; set; }

        [XmlElement(ElementName = "RequestTypeId")]
        public int RequestTypeId { get; set; }

        [XmlElement(ElementName = "Parameters")]
        public string Parameters { get; set; }

        [XmlElement(ElementName = "IdValue")]
        public string IdValue { get; set; }

        [XmlElement(ElementName = "Identity")]
        public string Identity { get; set; }

        /// <summary>
        /// The property and its enum key are both spelled in lowercase, so any code that refers to
        /// either must use this exact spelling.
        /// </summary>
        [Property(Property.createddate)]
        [XmlElement(ElementName = "createddate")]
        public DateTime createddate { get; set; }

        [XmlElement(ElementName = "RequestType")]
        public string RequestType { get; set; }

        [Property(Property.RemotePkId)]
        [XmlElement(ElementName = "RemotePkId")]
        public string RemotePkId { get; set; }

        [XmlElement(ElementName = "PkId")]
        public long PkId { get; set; }


        [XmlElement(ElementName = "Headers")]
        public string Headers { get; set; }


        #endregion Properties

        #region Methods
        /// <summary>
        /// Concrete BaseInfo implementation for getting the table name
        /// </summary>
        public override string __TableName
        {
            // The same literal table name is repeated in GetQuery, so a rename must change both
            // places.
            get { return "ellanodatasources_apilogitems"; }
        }
        /// <summary>
        /// Concrete BaseInfo implementation for getting the select query
        /// </summary>
        public override Select GetQuery()
        {
            string tableName = "ellanodatasources_apilogitems";
            // The Select is built from the table name alone, with no column list or filter, so
            // callers add any conditions themselves.
            return new Select(tableName);
        }

        /// <summary>
        /// This method is used to return the default sort list of the table.
        /// </summary>
        /// <returns>List of sort columns of table.</returns>
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            // The column is named by a literal string, not taken from the createddate property, so
            // renaming the property does not update this sort.
            sortList.Add(new Sort("CreatedDate", Ellano.Data.Enums.SortOrder.Descending));
            return sortList;
        }
        #endregion Methods

        #region Enums
        /// <summary>
        /// The members are the keys used in the Property attributes above; reordering them changes
        /// their underlying integer values.
        /// </summary>
        public enum Property
        {
            DataApiLogId,
            ApiLogItemId,
            DataApiId,
            RefId,
            createddate,
            ResponseObject,
            StatusCode,
            RemotePkId
        }
        #endregion Enums
    }
}
