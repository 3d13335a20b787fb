/*
 * Links a report (ReportId) to a child report (ChildReportId) through a parameter name, operator
 * and value, with flags for row click and inline display. It is a serializable request whose
 * fields carry no logic.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable()]
    public class SubReport : BaseRequest, IRequest
    {
        public long SubReportId { get; set; }
        public string Filters { get; set; }
        public long ReportId { get; set; }
        public long ChildReportId { get; set; }
        public string ParameterName { get; set; }
        public string Operator { get; set; }
        public string ParameterValue { get; set; }
        public bool LinkSubReport { get; set; }
        public int SubReportTypeId { get; set; }
        public bool RowClick { get; set; }
        public long ReportColumnId { get; set; }
        public string AliasName { get; set; }
        public string PrimaryKeyColumn { get; set; }
       
        public long InstalledAppId { get; set; }
        public bool Inline { get; set; }
        public bool IsMultipleInstalledApps { get; set; }

        #region Abstract Methods
        /// <summary>
        /// Returns success for any field values, so an empty ParameterName or a zero ChildReportId
        /// is accepted.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
        #endregion
    }

} 
