/*
 * Holds one join of a data list as a row of ellanodatasources_datalistjoins, keyed by
 * DataListJoinId: the join type id and, for each side, a document property id and a table alias
 * name.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    internal class DataListJoinEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public long DataListId { get; set; }
        public long JoinTypeId { get; set; }
        /// <summary>
        /// The left side of the join is a document property id together with the alias of the table
        /// that property is read from.
        /// </summary>
        public long LeftDocPropertyId { get; set; }
        public string LeftDocTableAliasName { get; set; }
        public long RightDocPropertyId { get; set; }
        public string RightDocTableAliasName { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datalistjoins"; }
        }

        public string __PkColumn
        {
            get { return "DataListJoinId"; }
        }

        #endregion
    }
}
