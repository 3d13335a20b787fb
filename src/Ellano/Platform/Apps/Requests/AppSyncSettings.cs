/*
 * Request model for an app sync setting: a sync query and default doc type. It also carries an
 * entity held as a string-keyed dictionary, with its doc type name, primary key column and value,
 * a create flag and an audit id.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class AppSyncSettings : BaseRequest, IRequest
    {
        public long SyncSettingId { get; set; }
        public long AppId { get; set; }
        public string SyncQuery { get; set; }
        public long DefaultDocTypeId { get; set; }
        public Dictionary<string, object> EntityObject { get; set; }
        public string DocTypeName { get; set; }
        public string PrimaryKeyColumn { get; set; }
        public long PrimaryKeyValue { get; set; }
        public bool IsCreate { get; set; }
        public string AuditId { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
