/*
 * Plain description of a sub report link from ReportId to ChildReportId. It carries the parameter
 * name, operator and value, along with the child's name, unique id and app. Report and
 * ReportColumns hold objects from the requests namespace, and no query or logic lives here.
 */
namespace Ellano.Platform.Analytics.Providers
{
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Requests;

    public class SubReport
    {
        public Report Report {get;set;}
        public List<ReportColumn> ReportColumns {get;set;}
        public string Filters {get;set;}
        public long ReportId {get;set;}
        public long ChildReportId {get;set;}
        public string ParameterName {get;set;}
        public string Operator {get;set;}
        public string ParameterValue {get;set;}
        public bool LinkSubReport {get;set;}
        public string ChildReportName {get;set;}
        public string ChildReportUniqueId{get;set;}
        public int SubReportTypeId{get;set;}
        public bool RowClick{get;set;}
        public string AliasName {get;set;}
        public long ReportColumnId{get;set;}
        public string PrimaryKeyColumn{get;set;}
        public long InstalledAppId{get;set;}
        public bool Inline{get;set;}
        public string AppName {get;set;}
    }
}
