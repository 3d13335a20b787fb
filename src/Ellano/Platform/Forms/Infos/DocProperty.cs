/*
 * Describes one document property for the forms layer, merging its own row with names and settings
 * drawn from its doc type, data type, control and section. GetQuery builds the joined select that
 * fills most members, GetDefaultSort gives a descending id order, and the Property enum names
 * entries for use in filters. Several selected columns, such as tenantid, showonform and
 * ismetainfo, have no member here and appear only in the enum.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Forms;
using Ellano.Data.Enums;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Infos
{
    /// <summary>
    /// A document property, with its doc type, data type, control and section details joined in.
    /// Several members, such as FormPropertyId, RowIndex, ValidationsList and HasFormProperty, are
    /// not selected by GetQuery and must be set elsewhere.
    /// </summary>
    public class DocProperty : BaseInfo, IInfo
    {
        public long DocPropertyId { get; set; }
        public long DocTypeId { get; set; }
        public string DocPropertyName { get; set; }
        /// <summary>
        /// Comes from the outer-joined data types table, so it is null when no data type row
        /// matches. DataTypeId, by contrast, is read from the property row and is filled either
        /// way.
        /// </summary>
        public string DataTypeName { get; set; }
        public string PrimaryKeyColumn { get; set; }
        public bool IsRequired { get; set; }
        /// <summary>
        /// Read from the property row. ControlName, JsVariableName, ControlUniqueId, Url,
        /// SettingsPageUrl and SettingJsVariableName come from the control it points to and stay
        /// null when no control matches.
        /// </summary>
        public long ControlId { get; set; }
        public long FormPropertyId { get; set; }
        public long RowIndex { get; set; }
        public string PropertyWidth { get; set; }
        public string PropTableName { get; set; }
        public string PropColumnName { get; set; }
        /// <summary>
        /// Like PrimaryKeyColumn, DocTypeViewName, PartitionColumn and DocTypeTableName, this is
        /// copied from the inner-joined doc type, so every property of one doc type carries the
        /// same value.
        /// </summary>
        public string DocTypeName { get; set; }
        public bool IsDefault { get; set; }
        public bool IsMultiple { get; set; }
        public string JsVariableName { get; set; }
        public string DocTypeViewName { get; set; }
        /// <summary>
        /// The joined controls table has an isstaticcontrol column, as Control's query shows, but
        /// this query does not select it, so the member stays false unless set elsewhere.
        /// </summary>
        public bool IsStaticControl { get; set; }
        /// <summary>
        /// Not selected by GetQuery. It is distinct from IsExcludeFromForm below, which is read
        /// from isexcludefromform.
        /// </summary>
        public bool IsExcludeFormProperty { get; set; }
        public bool IsExcludeFromForm { get; set; }
        public long DataTypeId { get; set; }
        public string ControlName { get; set; }
        public string ControlJsonText { get; set; }
        public long SectionId { get; set; }
        /// <summary>
        /// Comes from the outer-joined sections table, so it is null when SectionId matches no
        /// section row.
        /// </summary>
        public string SectionName { get; set; }
        /// <summary>
        /// Not selected by GetQuery; it stays zero unless set elsewhere.
        /// </summary>
        public long DataListId { get; set; }
        public string DocTypeUniqueId { get; set; }
        public string ControlUniqueId { get; set; }
        public string DataTypeUniqueId { get; set; }
        /// <summary>
        /// The casing differs from UniqueId in the Property enum. Mapping therefore depends on the
        /// column name, not on the C# casing.
        /// </summary>
        public string Uniqueid { get; set; }
        /// <summary>
        /// The four stage and role lists are read as plain strings, and nothing in this class
        /// splits them into entries.
        /// </summary>
        public string IncludedStages { get; set; }
        public string ExcludedStages { get; set; }
        public string IncludedRoles { get; set; }
        public string ExcludedRoles { get; set; }
        public string Url { get; set; }
        public string SettingsPageUrl { get; set; }
        public string SettingJsVariableName { get; set; }
        public long Length { get; set; }
        public long IndexNumber { get; set; }
        public long Scale { get; set; }
        /// <summary>
        /// Keeps the column's underscore spelling, and the enum entry is spelled the same way.
        /// </summary>
        public bool Not_Null { get; set; }
        public List<Validation> ValidationsList { get; set; }
        public bool IsUnique { get; set; }
        public bool IsContact { get; set; }
        public bool HasFormProperty { get; set; }
        public string PartitionColumn { get; set; }
        public string DocTypeTableName { get; set; }
        /// <summary>
        /// Read from the property row, but the Property enum has no entry for it.
        /// </summary>
        public bool IsExcludeFromAudit { get; set; }

        /// <summary>
        /// Names a view, while GetQuery reads the base tables and joins them itself, so changing
        /// the query does not change this name.
        /// </summary>
        public string __TableName => "vw_ellanoforms_docpropertiesinfo";

        /// <summary>
        /// Builds a new Select on each call from the property table with four joins. A member added
        /// to the class is not read by this query unless its column is added to the list.
        /// </summary>
        public override Select GetQuery()
        {
            // The join to doc types is an inner join, so a property whose doc type is missing is
            // dropped. The data type, control and section joins are outer joins, so those names
            // can be null. The doc type's uniqueid is aliased to doctypeuniqueid so that it does
            // not clash with the property's own uniqueid column.
            return new Select("ellanoforms_docproperties").Columns(new string[] {
            "ellanoforms_docproperties.docpropertyid","ellanoforms_docproperties.doctypeid","ellanoforms_docproperties.docpropertyname",
            "ellanoforms_docproperties.isrequired","ellanoforms_docproperties.controlid"   ,"ellanoforms_docproperties.tenantid",
            "ellanoforms_docproperties.showonform","ellanoforms_docproperties.ismetainfo",
            "ellanoforms_docproperties.propertywidth","ellanoforms_docproperties.proptablename","ellanoforms_docproperties.uniqueid",
            "ellanoforms_docproperties.propcolumnname", "ellanoforms_docproperties.isexcludefromaudit","ellanoforms_doctypes.doctypename",
            "ellanoforms_doctypes.primarykeycolumn","ellanoforms_docproperties.isdefault" ,"ellanoforms_docproperties.ismultiple",
            "ellanoforms_controls.controlname","ellanoforms_controls.jsvariablename","ellanoforms_doctypes.doctypeviewname","ellanoforms_docproperties.isexcludefromform",
            "ellanoforms_docproperties.controljsontext","ellanoforms_datatypes.datatypeuniqueid", "ellanoforms_datatypes.datatypename","ellanoforms_doctypes.uniqueid AS doctypeuniqueid",
            "ellanoforms_controls.controluniqueid","ellanoforms_docproperties.sectionid","ellanoforms_sections.sectionname",
            "ellanoforms_docproperties.includedstages","ellanoforms_docproperties.excludedstages","ellanoforms_docproperties.includedroles","ellanoforms_docproperties.excludedroles" ,
            "ellanoforms_docproperties.datatypeid" ,
            "ellanoforms_docproperties.length" , "ellanoforms_docproperties.isunique" , "ellanoforms_docproperties.iscontact"
            , "ellanoforms_docproperties.indexnumber" , "ellanoforms_docproperties.scale" , "ellanoforms_docproperties.not_null" , "ellanoforms_docproperties.versionguid"
            , "ellanoforms_controls.url" , "ellanoforms_controls.settingspageurl" , "ellanoforms_controls.settingjsvariablename",
            "ellanoforms_doctypes.partitioncolumn","ellanoforms_doctypes.doctypetablename"}).InnerJoin("ellanoforms_doctypes",
            Exp.EqColumns("ellanoforms_docproperties.doctypeid"," ellanoforms_doctypes.doctypeid")).LeftOuterJoin("ellanoforms_datatypes",
            Exp.EqColumns("ellanoforms_docproperties.datatypeid", "ellanoforms_datatypes.datatypeid")).LeftOuterJoin("ellanoforms_controls",
            Exp.EqColumns("ellanoforms_docproperties.controlid", "ellanoforms_controls.controlid"))
            .LeftOuterJoin("ellanoforms_sections", Exp.EqColumns("ellanoforms_docproperties.sectionid", "ellanoforms_sections.sectionid"));
        }

        /// <summary>
        /// Sorts by docpropertyid descending, so the highest ids come first.
        /// </summary>
        public SortList GetDefaultSort()
        {
            // A new list is built on each call, so a caller that adds sorts to the result does not
            // change what later calls return.
            SortList sort = new SortList();
            sort.Add(new Sort("docpropertyid", SortOrder.Desc));
            return sort;
        }
        /// <summary>
        /// Entry names follow the selected columns more than the class members. TenantId,
        /// ShowOnForm and IsMetaInfo have columns but no member, while many members, such as Url or
        /// Length, have no entry.
        /// </summary>
        public enum Property
        {
            DocPropertyId,
            DocTypeId,
            DocPropertyName,
            IsRequired,
            ControlId,
            /// <summary>
            /// Selected as tenantid, but no member receives it.
            /// </summary>
            TenantId,
            FormPropertyId,
            PropTableName,
            PropColumnName,
            IsDefault,
            IsExcludeFromForm,
            SectionId,
            /// <summary>
            /// Corresponds to the alias given to the doc type's uniqueid in GetQuery, not to a
            /// column on the property table.
            /// </summary>
            DocTypeUniqueId,
            DataTypeId,
            /// <summary>
            /// Its value comes from the outer-joined data types table.
            /// </summary>
            DataTypeName,
            /// <summary>
            /// Comes from the doc type table, not the property table.
            /// </summary>
            PrimaryKeyColumn,
            Not_Null,
            IndexNumber,
            UniqueId,
            IsContact,
            /// <summary>
            /// ShowOnForm and IsMetaInfo are selected columns without members, so they can be named
            /// in a filter but are never filled.
            /// </summary>
            ShowOnForm,
            IsMetaInfo
        }
    }
}
