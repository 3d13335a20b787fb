/*
 * Maps one data list condition, a row of ellanodatasources_datalistconditions keyed by a long
 * DataListConditionId. It pairs a doc property with a ConditionValue through
 * RelationalOperatorType and ConditionType ints, and carries DataListId and
 * DataListConditionGroupId.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    internal class DataListConditionsEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public int ConditionType { get; set; }
        public string ConditionValue { get; set; }
        public long DataListConditionGroupId { get; set; }
        public long DataListId { get; set; }
        public long DocPropertyId { get; set; }
        public int RelationalOperatorType { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_datalistconditions"; }
        }

        public string __PkColumn
        {
            get { return "DataListConditionId"; }
        }

        #endregion
    }
}
