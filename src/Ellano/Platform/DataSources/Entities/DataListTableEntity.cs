/*
 * Holds one table of a data list as a row of ellanodatasources_datalisttables, keyed by
 * DataListTableId: the data list id, a document type id and an alias name.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    internal class DataListTableEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public string AliasName { get; set; }
        public long DataListId { get; set; }
        public long DocTypeId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datalisttables"; }
        }

        public string __PkColumn
        {
            get { return "DataListTableId"; }
        }

        #endregion
    }
}
