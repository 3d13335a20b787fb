/*
 * Maps one stored API request row of ellanointegrations_apiqueueitems to typed properties: its
 * URL, method name, headers, request object and reference columns, plus the API status as both
 * text and id. __PkColumn names the string key column ApiQueueId.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class ApiQueueEntity : BaseEntity, IEntity<string>
    {
        #region Entity Properties

        public string __Id { get; set; }
        public string ApiQueueId { get; set; }
        /// <summary>
        /// ApiStatus and ApiStatusId are separate columns, and nothing in this class keeps the text
        /// and the id in step.
        /// </summary>
        public string ApiStatus { get; set; }
        public int ApiStatusId { get; set; }
        public string Headers { get; set; }
        public string Identity { get; set; }
        public bool IsRefresh { get; set; }
        public string MethodName { get; set; }
        public string RefColumnName1 { get; set; }
        public string RefColumnName2 { get; set; }
        public string RefColumnName3 { get; set; }
        public string RefColumnName4 { get; set; }
        public string RefColumnValue1 { get; set; }
        public string RefColumnValue2 { get; set; }
        public string RefColumnValue3 { get; set; }
        public string RefColumnValue4 { get; set; }
        public long RefId { get; set; }
        public string RemotePkId { get; set; }
        public string RequestObject { get; set; }
        public string RequestUrl { get; set; }
        public string ResponseStatus { get; set; }
        public string TenantName { get; set; }

        public string __TableName
        {
            get { return "ellanointegrations_apiqueueitems"; }
        }

        public string __PkColumn
        {
            get { return "ApiQueueId"; }
        }

        #endregion
    }
}
