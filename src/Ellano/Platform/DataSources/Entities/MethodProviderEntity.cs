/*
 * Records a callable method as a row of ellanodatasources_methodproviders, keyed by
 * MethodProviderId: its system and method names, its parameter types in one string, a request body
 * as JSON text, a request type id and whether it runs asynchronously.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class MethodProviderEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public bool IsAsync { get; set; }
        public string MethodName { get; set; }
        public string ParamTypes { get; set; }
        public string RequestJson { get; set; }
        public int RequestTypeId { get; set; }
        public string SystemName { get; set; }
        public string UniqueId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_methodproviders"; }
        }

        public string __PkColumn
        {
            get { return "MethodProviderId"; }
        }

        #endregion
    }
}
