/*
 * Carries one request to view a report. It holds which report and viewer to use, paging, a date
 * range, filters and parameters, output switches such as download, PDF, JSON or count only, and
 * the role settings to apply. ReportViewer holds lists of the small helper classes declared beside
 * it: DynamicFilters for per-parameter values, DateFilter for dated ranges and HiddenParameters
 * for key/value inputs. Everything is auto-properties with nothing computed or checked, and every
 * list starts null.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class ReportViewer : BaseRequest
    {
        public long ReportId { get; set; }
        public long DatalistId { get; set; }
        /// <summary>
        /// page and pageSize have no defaults and no range checks here, so both start at 0.
        /// </summary>
        public int page { get; set; }
        public int pageSize { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public bool IsPivot { get; set; }
        public long PivotId { get; set; }
        /// <summary>
        /// DynamicFilters here is the class declared below in Requests, not the
        /// Providers.DynamicFilters container. Name lookup finds this file's own namespace first.
        /// </summary>
        public List<DynamicFilters> Filter { get; set; }
        public List<DateFilter> DateFilter { get; set; }
        public long FilterId { get; set; }
        public string StaticFilter { get; set; }
        public long ViewerId { get; set; }
        public string BoardName { get; set; }
        public long ViewerTypeId { get; set; }
        public Boolean IsPivotColumnsData { get; set; }
        public List<SubReport> SubReports { get; set; }
        public Boolean LinkSubReport { get; set; }
        public List<HiddenParameters> DynamicParameters { get; set; }
        public List<HiddenParameters> InputParameters { get; set; }
        public string WidgetParameters { get; set; }
        public string SearchTerm { get; set; }
        public bool IsJson { get; set; }
        public bool IsDetail { get; set; }
        public bool IsEditReport { get; set; }
        public string SelectedIds { get; set; }
        public string IdColumn { get; set; }
        public bool CountOnly { get; set; }
        public bool IsEnableCount { get; set; }
        /// <summary>
        /// The Infos prefix picks the Infos role setting type; the bare name would bind to
        /// Requests.ReportRoleSetting in this namespace instead.
        /// </summary>
        public List<Infos.ReportRoleSetting> RoleSettings { get; set; }
        public bool IsWhere { get; set; }
        public string Condition { get; set; }
        public int DisplayModeTypeId { get; set; }
        /// <summary>
        /// To Get and Set Is Data Defautly For Widget Report. This For Only UI Purpose
        /// </summary>
        public bool IsDefaultWidgetReport { get; set; }
        public string CalendarMonth { get; set; }
        public bool IsPortletWidget { get; set; }
        public bool IsDynamicFilterApplied { get; set; }
        /// <summary>
        /// Each dictionary is one set of name/value pairs, and its values are untyped objects that
        /// consumers must cast.
        /// </summary>
        public List<Dictionary<string, object>> DetailInputParameters { get; set; }
        public bool IsShowAll { get; set; }
        public string SortColumn { get; set; }
        public bool IsStaticReport { get; set; }
        public bool IsDownload { get; set; }
        public bool IsPdf { get; set; }
        public bool IsLinkReport { get; set; }
        public string Js { get; set; }
        public bool PinDynamicFilters { get; set; }
        public bool IsTooltipHeader { get; set; }
        public bool ShowDataListColsOnDynFil { get; set; }
        public bool SkipStaticFilter { get; set; }
        public string UniqueId { get; set; }
    }

    public class HiddenParameters
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public int ExpOp { get; set; }
        public int ConjectiveOp { get; set; }
    }

    public class DynamicFilters
    {
        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
        /// <summary>
        /// ParameterValues allows several values for one parameter beside the single ParameterValue
        /// string. This class does not decide which applies when both are set.
        /// </summary>
        public List<object> ParameterValues { get; set; }
        public string ValueColName { get; set; }
        public int ExpOp { get; set; }
        public int FontCaseTypeId { get; set; }
        public bool IsUnLimited { get; set; }
        public string Formula { get; set; }
        public bool IsCustomFilter { get; set; }
        public string FilterName { get; set; }
        public bool IsStatic { get; set; }
    }

    public class CustomFilters
    {
        /// <summary>
        /// DefaultValue(true) with DefaultValueHandling.Populate makes Json.NET set true when the
        /// JSON omits the field, and the initialiser gives the same default to objects built in
        /// code. Keep the attribute and the initialiser in step so both paths agree.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Populate), System.ComponentModel.DefaultValue(true)]
        public bool IsAutoData { get; set; } = true;
        [Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Populate), System.ComponentModel.DefaultValue(true)]
        public bool IsRuleValue { get; set; } = true;

        public string FilterName { get; set; }
        public string Expression { get; set; }
        public bool IsWhere { get; set; }
        public string ReportQuery { get; set; }
        public List<Ellano.Data.Parameter> Parameters { get; set; }
    }
    public class DateFilter
    {
        public string ParameterName { get; set; }
        /// <summary>
        /// ParameterValue is a long here but a string on DynamicFilters, and FromDate and ToDate
        /// stay unparsed strings.
        /// </summary>
        public long ParameterValue { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
    public class Dic
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }


}
