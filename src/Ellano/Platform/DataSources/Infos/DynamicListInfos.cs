/*
 * Describes a query as a tree of plain objects. DynamicQuery gathers the selected columns, tables,
 * joins, where conditions, clauses and an optional union. The tree can nest: a table entry or a
 * where condition can hold its own DynamicQuery as a sub-query, and a union points to another
 * DynamicQuery, so code that walks it must follow these links recursively and stop at null.
 * SelectedColumn stands apart from the tree and pairs a column with a join type and its left and
 * right columns.
 */
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Enums;

namespace Ellano.Platform.DataSources.Infos
{
    public class DataListJoinDynamic
    {
       
        public string DocTypeTableName { get; set; }
        public string DocTableAliasName { get; set; }
        public bool IsPrimaryKey { get; set; }
        public RelationType DocJoinType { get; set; }
        /// <summary>
        /// on holds the two column names the join matches, one from each table.
        /// </summary>
        public DataListJoinOn on { get; set; }
    }
    public class DataListJoinOn
    {
        public string DocTypeTable1Column { get; set; }
        public string DocTypeTable2Column { get; set; }
    }
    public class DataListTableDynamic
    {
        public string DocTypeTableName { get; set; }
        public string DocTableAliasName { get; set; }
        public bool IsStarSelected { get; set; }
        public bool IsSubQuery { get; set; }
        public DynamicQuery SubQuery { get; set; }
        public bool IsMainTable { get; set; }
    }
    public class DataListWhere
    {
        public string ColumnName { get; set; }
        public Ellano.Platform.DataSources.Enums.ExpressionType ExpressionType { get; set; }
        public bool IsBetween { get; set; }
        public string Value1 { get; set; }
        public string Value2 { get; set; }
        public bool AddCondition { get; set; }
        public ConditionJoinType AddConditionType { get; set; }
        public bool IsSubQuery { get; set; }
        public DynamicQuery SubQuery { get; set; }
    }
    public class DataListClause
    {
        public ClauseType ClauseType { get; set; }
        public string Columns { get; set; }
        public Ellano.Platform.DataSources.Enums.OrderBy OrderBy { get; set; }
        /// <summary>
        /// Having reuses DataListWhere, so having-conditions take the same shape as where
        /// conditions, sub-queries included.
        /// </summary>
        public DataListWhere[] Having { get; set; }
        public bool IsHaving { get; set; }
    }
    public class DynamicQuery
    {
        /// <summary>
        /// DataListColumn here resolves to the Infos record in this namespace, not the Requests
        /// type of the same name.
        /// </summary>
        public DataListColumn[] DataListColumns { get; set; }
        public DataListJoinDynamic[] DataListJoins { get; set; }
        public DataListWhere[] DataListWhere { get; set; }
        public DataListClause[] DataListClause { get; set; }
        public DataListTableDynamic[] DataListDocTypes { get; set; }
        public bool IsStarSelected { get; set; }
        public bool IsUnion { get; set; }
        public UnionType UnionType { get; set; }
        /// <summary>
        /// Each level holds a single UnionQuery, so a longer union chain nests further DynamicQuery
        /// objects through it.
        /// </summary>
        public DynamicQuery UnionQuery { get; set; }
        public string TempName { get; set; }
    }

    public class SelectedColumn
    {
        public long AllParentColumnsListId { get; set; }
        public long AllChildColumnsListId { get; set; }
        public long DatalistId { get; set; }
        public string ColumnName { get; set; }
        public string JoinType { get; set; }
        public int JoinTypeId { get; set; }
        public string LeftColumn { get; set; }
        public string RightColumn { get; set; }
    }
}
