/*
 * Reads form validation settings together with the names of the form properties and the report
 * column they point at. GetQuery starts from ellanoforms_validationsettings and resolves
 * formpropertyid, formpropertyid2 and reportcolumnid to names through three outer joins, while
 * __TableName names the view vw_ellanoforms_validationsettingsinfo. GetDefaultSort puts the
 * highest validationsettingid first.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class ValidationSetting : BaseInfo, IInfo
    {

        #region Properties

        public long ValidationSettingId { get; set; }

        public long FormValidationId { get; set; }

        public int ExecutionTypeId { get; set; }

        public long FormPropertyId { get; set; }

        /// <summary>
        /// FormPropertyId2 refers to a second form property, whose name arrives from the t2 join as
        /// FormPropertyName2.
        /// </summary>
        public long FormPropertyId2 { get; set; }

        public string FormPropertyName { get; set; }

        public string FormPropertyName2 { get; set; }

        public string InfoPropertyName { get; set; }

        public long ReportColumnId { get; set; }

        public string ReportColumnName { get; set; }

        public string ExpOperator { get; set; }

        public string ErrorMessage { get; set; }

        public string ValidationText { get; set; }

        #endregion

        #region IInfo Implementation

        public enum Property
        {
            ValidationSettingId,
            FormValidationId,
            ExecutionTypeId,
            FormPropertyId
        }

        public string __TableName
        {
            get
            {
                return "vw_ellanoforms_validationsettingsinfo";
            }
        }


        public override Select GetQuery()
        {
            // The form properties table is read twice, under the aliases t1 and t2, so the second
            // name is selected as formpropertyname2 to keep the two formpropertyname columns
            // apart.
            var columns = new string[]
            { 
                "ellanoforms_validationsettings.formvalidationid", 
                "ellanoforms_validationsettings.executiontypeid", 
                "ellanoforms_validationsettings.formpropertyid", 
                "t1.formpropertyname", 
                "ellanoforms_validationsettings.formpropertyid2", 
                "t2.formpropertyname AS formpropertyname2", 
                "ellanoforms_validationsettings.validationsettingid", 
                "ellanoforms_validationsettings.reportcolumnid",
                "ellanoanalytics_reportcolumns.reportcolumnname",
                "ellanoforms_validationsettings.infopropertyname",
                "ellanoforms_validationsettings.expoperator",
                "ellanoforms_validationsettings.errormessage",
                "ellanoforms_validationsettings.validationtext"
            };
            // All three joins are left outer, so a setting whose formpropertyid, formpropertyid2
            // or reportcolumnid has no matching row is still returned, with that name null. For
            // instance, a setting with formpropertyid2 0 and no property 0 gives a null
            // formpropertyname2.
            var query = new Select("ellanoforms_validationsettings")
                               .Columns(columns)
                               .LeftOuterJoin("ellanoforms_formproperties t1", Exp.EqColumns("t1.formpropertyid", "ellanoforms_validationsettings.formpropertyid"))                     
                               .LeftOuterJoin("ellanoforms_formproperties t2", Exp.EqColumns("t2.formpropertyid", "ellanoforms_validationsettings.formpropertyid2"))
                               .LeftOuterJoin("ellanoanalytics_reportcolumns", Exp.EqColumns("ellanoanalytics_reportcolumns.reportcolumnid", "ellanoforms_validationsettings.reportcolumnid"));
            return query;
        }

        #endregion

        #region Sorting

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            // Descending order returns settings with ids 3, 12 and 7 as 12, 7, 3.
            sortList.Add(new Sort("validationsettingid", SortOrder.Desc));
            
            return sortList;
        }
        #endregion
    }
}
