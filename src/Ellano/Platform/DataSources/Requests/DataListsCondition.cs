/*
 * A request for one filter condition on a document property: an operator type, a condition type, a
 * value and the condition group it belongs to. Validate returns null.
 */
using System;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataListsCondition : BaseRequest
    {
        public long DataListConditionId { get; set; }
        public long DocPropertyId { get; set; }
        /// <summary>
        /// The operator and condition types are stored as raw ints, not enums.
        /// </summary>
        public int RelationalOperatorType { get; set; }
        public int ConditionType { get; set; }
        public long DataListId { get; set; }
        public long DataListConditionGroupId { get; set; }
        public string ConditionValue { get; set; }

        public ActionResponse Validate(ActionRequest request) { return null; }
    }
}
