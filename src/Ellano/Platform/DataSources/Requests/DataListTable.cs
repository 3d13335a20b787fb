/*
 * A request that adds a document type table, under an alias, to a data list. Validate returns
 * null.
 */
using System;
using System.Xml.Serialization;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataListTable : BaseRequest
    {
        public long DataListTableId { get; set; }
        public long DataListId { get; set; }
        public long DocTypeId { get; set; }
        public string AliasName { get; set; }

        public ActionResponse Validate(ActionRequest request) { return null; }
    }
}
