/*
 * Describes one option of a checkbox-style control: its label and value, its position, the control
 * it belongs to, and whether it is a switch or allows several picks. GetQuery reads
 * ellanoforms_checkboxcolumns and left-joins the control and, twice, the doc properties table:
 * once for the option's own doc property and once for its parent, so both names come back beside
 * the option. GetDefaultSort keeps rows in checkboxcolumnid order, lowest first.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    public class CheckBoxColumn : BaseInfo, IInfo
    {
        public long CheckBoxColumnId { get; set; }
        public long DocPropertyId { get; set; }
        public string ColumnText { get; set; }
        public string ColumnValue { get; set; }
        public string ControlName { get; set; }
        public long ControlId { get; set; }
        public long IndexNumber { get; set; }
        public bool IsTrue { get; set; }
        public bool IsParent { get; set; }
        public string ControlUniqueId { get; set; }
        public bool IsMultiple { get; set; }
        public bool IsSwitch { get; set; }
        public long FormPropertyId { get; set; }
        public string __TableName => "vw_ellanoforms_checkboxcolumnsinfo";

        /// <summary>
        /// The two aliases let one table serve two roles: ellanoforms_docproperties_1 matches
        /// docpropertyid and yields childdocpropertyname, while parentdocproperties matches
        /// parentdocpropertyid and yields parentdocpropertyname. With left joins, an option whose
        /// parentdocpropertyid matches nothing still appears, with parentdocpropertyname null.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("ellanoforms_checkboxcolumns").Columns(new string[] {
            "ellanoforms_checkboxcolumns.checkboxcolumnid" ,"ellanoforms_checkboxcolumns.columntext","ellanoforms_checkboxcolumns.columnvalue","ellanoforms_checkboxcolumns.docpropertyid",
            "ellanoforms_docproperties_1.docpropertyname AS childdocpropertyname",
            "parentdocproperties.docpropertyname AS parentdocpropertyname",
            "ellanoforms_checkboxcolumns.controlid","ellanoforms_checkboxcolumns.checkboxparentid","ellanoforms_checkboxcolumns.parentdocpropertyid","ellanoforms_checkboxcolumns.tenantid" ,
            "ellanoforms_checkboxcolumns.indexnumber","ellanoforms_checkboxcolumns.ismultiple" , "ellanoforms_checkboxcolumns.isswitch",
            "ellanoforms_controls.controlname","ellanoforms_controls.controluniqueid","ellanoforms_checkboxcolumns.formpropertyid" }).LeftOuterJoin("ellanoforms_controls",
            Exp.EqColumns("ellanoforms_checkboxcolumns.controlid", "ellanoforms_controls.controlid"))
            .LeftOuterJoin("ellanoforms_docproperties parentdocproperties", Exp.EqColumns("ellanoforms_checkboxcolumns.parentdocpropertyid", " parentdocproperties.docpropertyid"))
            .LeftOuterJoin(" ellanoforms_docproperties ellanoforms_docproperties_1", Exp.EqColumns("ellanoforms_checkboxcolumns.docpropertyid", "ellanoforms_docproperties_1.docpropertyid"));
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("checkboxcolumnid", SortOrder.Asc));
            return sort;
        }
        /// <summary>
        /// ChildDocPropertyName, ParentDocPropertyName and ParentDocPropertyId name selected
        /// columns that this class has no property for.
        /// </summary>
        public enum  Property
        {
            CheckBoxColumnId,
            DocPropertyId,
            ColumnText,
            ParentDocPropertyId,
            ChildDocPropertyName,
            ParentDocPropertyName,
            ControlName,
            IsTrue,
            FormPropertyId
        }
    }
}
