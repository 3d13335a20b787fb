/*
 * Carries a report id and report name together with a view-all flag and lists of report roles,
 * columns and sub-reports. Unlike most request types beside it, it is not marked Serializable.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System.Collections.Generic;
using Ellano.Platform;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;

namespace Ellano.Platform.Analytics.Requests
{
    public class DuplicateReport : BaseRequest
    {
        public long ReportId { get; set; }

        public string ReportName { get; set; }

        public bool ViewAll { get; set; }

        public List<ReportRole> ReportRoles { get; set; }

        public List<ReportColumn> ReportColumns { get; set; }

        public List<SubReport> SubReports { get; set; }
    }
}
