using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// The page DownloadActivityLogAsync fills and hands to PdfHelper: its caller replaces
        /// {{fromdate}}, {{todate}}, {{UserType}}, {{currentdatetime}} and {{tbody-html}} (one row of
        /// five cells per activity).
        /// </summary>
        private static string PdfHtml()
        {
            return "<html><head><meta charset=\"utf-8\"/><style>body{font-family:Arial,sans-serif;font-size:12px}"
                + "table{width:100%;border-collapse:collapse}td{border:1px solid #999;padding:4px}</style></head><body>"
                + "<h2>{{UserType}} Activity Log</h2>"
                + "<p>From: {{fromdate}} &nbsp; To: {{todate}}</p>"
                + "<table><tbody>{{tbody-html}}</tbody></table>"
                + "<p>Generated on {{currentdatetime}}</p>"
                + "</body></html>";
        }
    }
}
