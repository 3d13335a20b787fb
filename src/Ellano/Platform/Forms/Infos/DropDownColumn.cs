/*
 * Describes one drop-down column row of ellanoforms_dropdowncolumns, plus names pulled in from
 * related tables. GetQuery starts from that table and makes four joins. It joins the table to
 * itself through dropdownparentid to get the parent column's text, and joins ellanoforms_controls
 * through controlid for the control name and unique id. It also joins ellanoforms_docproperties
 * twice, once for the column's own property and once for its parent property. Every join is left
 * outer, so a row still comes back when its parent, control or property is missing, with those
 * names null. GetDefaultSort orders by dropdowncolumnid ascending.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using Ellano.Platform.Data;
    using Ellano.Data;
    using Ellano.Data.Sql;
    using Ellano.Data.Sorting;
    using Ellano.Data.Expressions;

    #region DropDownColumn

    /// <summary>
    /// Description of the Class DropDownColumn
    /// 
    /// </summary>
    [Serializable]
    public class DropDownColumn : BaseInfo, IInfo
    {



        #region Constructor
        public DropDownColumn() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For DropDownColumnId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long DropDownColumnId
        {
            // Primary key and identity. It is also the value that the dropdownparentid of a child
            // row points to in the self-join.
            get;
            set;
        }

        /// <summary>
        /// Set/Get For DocPropertyId
        /// </summary>
        [YoyoDbColumn]
        public long DocPropertyId
        {
            // Joined to ellanoforms_docproperties under the alias ellanoforms_docproperties_1; the
            // name found there is returned as childdocpropertyname.
            get;
            set;
        }
        /// <summary>
        /// Set/Get For ColumnText
        /// </summary>
        [YoyoDbColumn]
        public string ColumnText
        {
            get;
            set;
        }
        
        /// <summary>
        /// Selected alongside ColumnText. The parent row's ColumnText, not this value, is what
        /// becomes ParentDropDownColumnName.
        /// </summary>
        [YoyoDbColumn]
        public string ColumnValue
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ControlName
        /// </summary>
        public string ControlName
        {
            // No YoyoDbColumn attribute. The value comes from ellanoforms_controls.controlname
            // through the left join on ControlId, and is null when the control is missing.
            get;
            set;
        }
        /// <summary>
        /// Set/Get For ControlId
        /// </summary>
        [YoyoDbColumn]
        public long ControlId
        {
            get;
            set;
        }

        /// <summary>
        /// GetQuery selects this index, but GetDefaultSort orders by dropdowncolumnid, so the index
        /// does not set the default order.
        /// </summary>
        [YoyoDbColumn]
        public long IndexNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Not marked as a column and not among the columns GetQuery selects.
        /// </summary>
        public bool IsTrue
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For DropDownParentId
        /// </summary>
        [YoyoDbColumn]
        public long DropDownParentId
        {
            // Points at another row's dropdowncolumnid in the same table. For example, a row with
            // dropdownparentid 5 gets row 5's columntext as parentdropdowncolumnname, and a value
            // matching no row leaves that name null.
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ParentDocPropertyId
        /// </summary>
        [YoyoDbColumn]
        public long ParentDocPropertyId
        {
            // Joined to ellanoforms_docproperties under the alias parentdocproperties, whose
            // docpropertyname is returned as parentdocpropertyname.
            get;
            set;
        }

        public string ParentDocPropertyName
        {
            get;
            set;
        }

        public string ChildDocPropertyName
        {
            get;
            set;
        }

        public string ParentDropDownColumnName
        {
            get;
            set;
        }

        public bool IsParent
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from ellanoforms_controls.controluniqueid through the same left join as
        /// ControlName.
        /// </summary>
        public string ControlUniqueId
        {
            get;
            set;
        }

        /// <summary>
        /// GetQuery selects reportid from the base table, but the property carries no YoyoDbColumn
        /// attribute, unlike ControlId.
        /// </summary>
        public long ReportId
        {
            get;
            set;
        }

        public Int32 ColumnNumber
        {
            get;
            set;
        }

        public bool EnableSelectOption
        {
            get;
            set;
        }

        /// <summary>
        /// Like ReportId, it is selected by GetQuery but carries no YoyoDbColumn attribute.
        /// </summary>
        public long FormPropertyId
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        public string __TableName
        {
            get
            {
                return "vw_ellanoforms_dropdowncolumnsinfo";
            }
        }

        /// <summary>
        /// Each join is keyed on a different column of the base row. A base row therefore yields
        /// one result row as long as each joined id matches at most one row in its table.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            string[] columns = {
                "ellanoforms_dropdowncolumns.dropdowncolumnid",
                "ellanoforms_dropdowncolumns.columntext",
                "ellanoforms_dropdowncolumns.columnvalue",
                "ellanoforms_dropdowncolumns.docpropertyid",
                "ellanoforms_docproperties_1.docpropertyname AS childdocpropertyname",
                "parentdocproperties.docpropertyname AS parentdocpropertyname",
                "ellanoforms_dropdowncolumns.controlid",
                "ellanoforms_dropdowncolumns.dropdownparentid",
                "ellanoforms_dropdowncolumns.parentdocpropertyid",
                "ellanoforms_dropdowncolumns.tenantid",
                "ellanoforms_dropdowncolumns.indexnumber",
                "ellanoforms_dropdowncolumns.reportid",
                "ellanoforms_controls.controlname",
                "galmelioforms_dropdowncolumns_1.columntext AS parentdropdowncolumnname",
                "ellanoforms_controls.controluniqueid",
                "ellanoforms_dropdowncolumns.enableselectoption",
                "ellanoforms_dropdowncolumns.formpropertyid"
            };
            // The base table also appears as galmelioforms_dropdowncolumns_1, so every selected
            // column is qualified by a table or alias name to tell the two copies apart.
            var select = new Select("ellanoforms_dropdowncolumns")
                .Columns(columns)
                .LeftOuterJoin("ellanoforms_dropdowncolumns galmelioforms_dropdowncolumns_1",
                 Exp.EqColumns("ellanoforms_dropdowncolumns.dropdownparentid", " galmelioforms_dropdowncolumns_1.dropdowncolumnid"))
                .LeftOuterJoin("ellanoforms_controls",
                 Exp.EqColumns(" ellanoforms_dropdowncolumns.controlid", "ellanoforms_controls.controlid"))
                .LeftOuterJoin("ellanoforms_docproperties parentdocproperties",
                 Exp.EqColumns("ellanoforms_dropdowncolumns.parentdocpropertyid", "parentdocproperties.docpropertyid"))
                .LeftOuterJoin("ellanoforms_docproperties ellanoforms_docproperties_1",
                 Exp.EqColumns("ellanoforms_dropdowncolumns.docpropertyid", "ellanoforms_docproperties_1.docpropertyid"));
            return select;
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Ascending, so the lowest id comes first, for example 3 before 7.
            sorts.Add(new Sort("dropdowncolumnid", Ellano.Data.Enums.SortOrder.Asc));
            return sorts;
        }

        #endregion

        #region Enum Property
        /// <summary>
        /// Enum For Property
        /// 
        /// </summary>
        [Serializable]
        public enum Property
        {
            DropDownColumnId,
            DocPropertyId,
            ColumnText,
            DropDownParentId,
            ParentDocPropertyId,
            ChildDocPropertyName,
            ParentDocPropertyName,
            ControlName,
            IsTrue,
            FormPropertyId,
        }
        #endregion
    }
    #endregion


}
