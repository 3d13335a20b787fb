/*
 * Maps a row of ellanodatasources_datalistconditiongroups, keyed by a long
 * DataListConditionGroupId, holding a GroupId and a LogicalOperatorType int.
 * DataListConditionsEntity has a column of the same name as this key.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    internal class DataListConditionGroupEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public long GroupId { get; set; }
        public int LogicalOperatorType { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datalistconditiongroups"; }
        }

        public string __PkColumn
        {
            get { return "DataListConditionGroupId"; }
        }

        #endregion
    }
}
