/*
 * A serializable plain record that links a report, by ReportId, to an installed app's permission
 * and setting name, with a string RemoteId. It has no logic or validation.
 */
using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Analytics.Requests
{
    [Serializable()]
    public class ReportRoleSetting : BaseRequest
    {
        public long ReportRoleSettingId { get; set; }
        public long InstalledAppId { get; set; }
        public long AppPermissionId { get; set; }
        public long ReportId { get; set; }
        public string AppTitle { get; set; }
        public string SettingName { get; set; }

        public string RemoteId { get; set; }
    }
}
