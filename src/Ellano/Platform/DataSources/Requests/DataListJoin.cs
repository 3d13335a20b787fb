/*
 * A request that joins two document properties within a data list, with a join type id and alias
 * names for the left and right tables. Validate returns null.
 */
using System;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataListJoin : BaseRequest
    {
        public long DataListJoinId { get; set; }
        public long LeftDocPropertyId { get; set; }
        public long RightDocPropertyId { get; set; }
        public long JoinTypeId { get; set; }
        public long DataListId { get; set; }
        public string LeftDocTableAliasName { get; set; }
        public string RightDocTableAliasName { get; set; }

        public ActionResponse Validate(ActionRequest request) { return null; }
    }
}
