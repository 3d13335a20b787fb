/*
 * Describes how an autocomplete field on a form is backed by a report: which report columns give
 * the text, id and filter values, whether several values or tags may be picked, and an optional
 * second report for totals. GetQuery reads ellanoforms_autocompleteproperties and left-joins doc
 * properties, reports twice, app configurations and forms. This way the display names and unique
 * ids come back in the same row as the setting. GetDefaultSort orders these rows by their text
 * column, and the Property enum lists names for a subset of the fields.
 */
using System;


using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    [Serializable]
    public class AutoCompleteProperty : BaseInfo, IInfo
    {
        public long AutoCompletePropertyId { get; set; }
        public long ReportId { get; set; }
        public string AutoCompleteTextColumn { get; set; }
        public string AutoCompleteFilterColumn { get; set; }
        public string AutoCompleteIdColumn { get; set; }
        public string AutoCompleteReturnIdColumn { get; set; }
        public bool IsMultiSelect { get; set; }
        public long DocPropertyId { get; set; }
        /// <summary>
        /// DataListName has no column of its own; GetQuery fills it from the joined report's
        /// reportname through the datalistname alias.
        /// </summary>
        public string DataListName { get; set; }
        public bool IsTagSelect { get; set; }
        public long FormId { get; set; }
        public long AppConfigId { get; set; }
        public string Parameters { get; set; }
        public bool IsIncludeAllOption { get; set; }
        public string FormUniqueId { get; set; }
        public string DataListUniqueId { get; set; }
        public string AppConfigUniqueId { get; set; }
        public string RoleSetting { get; set; }
        public bool ShowTotalReportData { get; set; }
        public long TotalDataReportId { get; set; }
        public string MappingIdColumn { get; set; }
        public string MappingTextColumn { get; set; }
        /// <summary>
        /// Filled from the second join on ellanoanalytics_reports, aliased totalreportdata, so it
        /// holds the name of the report at TotalDataReportId while DataListName holds the name of
        /// the report at ReportId.
        /// </summary>
        public string TotalDataReportName { get; set; }
        public string AdditionalDataColumn { get; set; }
        public long FormPropertyId { get; set; }
        /// <summary>
        /// Returns a name other than the ellanoforms_autocompleteproperties table that GetQuery
        /// starts from.
        /// </summary>
        public string __TableName => "vw_EllanoForms_AutoCompletePropertiesInfo";

        /// <summary>
        /// All five joins are left outer joins, so a setting is still returned when, for example,
        /// its formid matches no form; formuniqueid and the other joined columns are then null.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("ellanoforms_autocompleteproperties").Columns(new string[] { 
            "ellanoforms_autocompleteproperties.autocompletepropertyid","ellanoforms_autocompleteproperties.autocompletetextcolumn","ellanoforms_autocompleteproperties.autocompleteidcolumn",
            "ellanoforms_autocompleteproperties.reportid","ellanoforms_autocompleteproperties.ismultiselect","ellanoforms_autocompleteproperties.tenantid","ellanoforms_autocompleteproperties.docpropertyid",
            "ellanoforms_autocompleteproperties.istagselect","ellanoforms_docproperties.docpropertyname","ellanoanalytics_reports.reportname AS datalistname","ellanoforms_autocompleteproperties.autocompletefiltercolumn",
            "ellanoforms_autocompleteproperties.parameters","ellanoforms_autocompleteproperties.isincludealloption" ,"ellanoanalytics_reports.uniqueid AS datalistuniqueid","ellanoforms_forms.formuniqueid",
            "ellano_appconfigurations.uniqueid AS appconfiguniqueid" , "ellanoforms_autocompleteproperties.formid" ,"ellanoforms_autocompleteproperties.appconfigid", "ellanoforms_autocompleteproperties.textformpropertyid",
            "ellanoforms_autocompleteproperties.rolesetting","ellanoforms_autocompleteproperties.showtotalreportdata","ellanoforms_autocompleteproperties.totaldatareportid",
            "ellanoforms_autocompleteproperties.mappingidcolumn","ellanoforms_autocompleteproperties.autocompletereturnidcolumn","ellanoforms_autocompleteproperties.mappingtextcolumn",
            "totalreportdata.reportname AS totaldatareportname","ellanoforms_autocompleteproperties.additionaldatacolumn",
            "ellanoforms_autocompleteproperties.FormPropertyId" }).LeftOuterJoin("ellanoforms_docproperties",
            Exp.EqColumns("ellanoforms_autocompleteproperties.docpropertyid", "ellanoforms_docproperties.docpropertyid")).LeftOuterJoin("ellanoanalytics_reports",
            Exp.EqColumns("ellanoforms_autocompleteproperties.reportid", "ellanoanalytics_reports.reportid"))
            .LeftOuterJoin(" ellanoanalytics_reports totalreportdata", Exp.EqColumns(" ellanoforms_autocompleteproperties.totaldatareportid", "totalreportdata.reportid"))
            .LeftOuterJoin("ellano_appconfigurations", Exp.EqColumns("ellanoforms_autocompleteproperties.appconfigid", "ellano_appconfigurations.appconfigurationid"))
            .LeftOuterJoin("ellanoforms_forms", Exp.EqColumns("ellanoforms_autocompleteproperties.formid", "ellanoforms_forms.formid"));
        }

        /// <summary>
        /// Sorts ascending by the stored column name in autocompletetextcolumn, so a row whose text
        /// column is name comes before one using title.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("autocompletetextcolumn", SortOrder.Asc));
            return sort;
        }
        /// <summary>
        /// TextFormPropertyId matches the textformpropertyid column that GetQuery selects; no
        /// property of this class carries that name.
        /// </summary>
        public enum Property
        {
            AutoCompletePropertyId,
            DocPropertyId,
            FormId,
            TextFormPropertyId,
            FormPropertyId
        }
    }
}
