/*
 * A request that groups conditions under a logical operator given as text. Validate returns null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataListsConditionGroup : BaseRequest
    {
        public long DataListConditionGroupId { get; set; }
        public long GroupId { get; set; }
        public string LogicalOperatorType { get; set; }
        /// <summary>
        /// Holds DataListCondition items, a different type from DataListsCondition in this
        /// namespace.
        /// </summary>
        public List<DataListCondition> Conditions { get; set; }

        public ActionResponse Validate(ActionRequest request) { return null; }
    }
}
