/*
 * Maps one data list column, a row of ellanodatasources_datalistcolumns keyed by a long
 * DataListColumnId, with its alias, column name, data type, and doc type and doc property ids.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class DataListColumnEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public string AliasName { get; set; }
        public string ColumnName { get; set; }
        public long DataListId { get; set; }
        /// <summary>
        /// Holds an id from Data.Enums.DataTypes: 2 text, 3 integer, 9 boolean, 11 lookup.
        /// </summary>
        public int DataTypeId { get; set; }
        public long DocPropertyId { get; set; }
        public long DocTypeId { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsPrimaryKey { get; set; }
        public int StaticFilterControlTypeId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datalistcolumns"; }
        }

        public string __PkColumn
        {
            get { return "DataListColumnId"; }
        }

        #endregion
    }
}
