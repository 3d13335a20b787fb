/*
 * Classes that together describe a query as data: tables or subqueries, joins with their join
 * columns, where conditions, clauses such as order by and having, and an optional union.
 * DynamicQuery is the root. SubQuery and UnionQuery let queries nest to any depth.
 */
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Enums;

namespace Ellano.Platform.DataSources.Requests
{
    public class DataListJoinDynamic
    {
        public string DocTypeTableName { get; set; }
        public string DocTableAliasName { get; set; }
        public bool IsPrimaryKey { get; set; }
        public RelationType DocJoinType { get; set; }
        /// <summary>
        /// The property name is lowercase "on"; it names the two columns the join matches.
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
        /// <summary>
        /// SubQuery is meant to be read when IsSubQuery is true; the same pattern holds on
        /// DataListWhere.
        /// </summary>
        public DynamicQuery SubQuery { get; set; }
        public bool IsMainTable { get; set; }
    }

    public class DataListWhere
    {
        public string ColumnName { get; set; }
        public ExpressionType ExpressionType { get; set; }
        /// <summary>
        /// When IsBetween is true, the condition has both Value1 and Value2 to use.
        /// </summary>
        public bool IsBetween { get; set; }
        public string Value1 { get; set; }
        public string Value2 { get; set; }
        /// <summary>
        /// AddCondition and AddConditionType describe how this condition joins the next one.
        /// </summary>
        public bool AddCondition { get; set; }
        public ConditionJoinType AddConditionType { get; set; }
        public bool IsSubQuery { get; set; }
        public DynamicQuery SubQuery { get; set; }
    }

    public class DataListClause
    {
        public ClauseType ClauseType { get; set; }
        public string Columns { get; set; }
        public OrderBy OrderBy { get; set; }
        public bool IsHaving { get; set; }
        /// <summary>
        /// The having conditions reuse DataListWhere, so they can also hold subqueries.
        /// </summary>
        public DataListWhere[] Having { get; set; }
    }

    public class DynamicQuery
    {
        public DataListColumn[] DataListColumns { get; set; }
        public DataListJoinDynamic[] DataListJoins { get; set; }
        public DataListWhere[] DataListWhere { get; set; }
        public DataListClause[] DataListClause { get; set; }
        public DataListTableDynamic[] DataListDocTypes { get; set; }
        public bool IsStarSelected { get; set; }
        public bool IsUnion { get; set; }
        public UnionType UnionType { get; set; }
        /// <summary>
        /// Another full DynamicQuery, combined with this one according to UnionType when IsUnion is
        /// set.
        /// </summary>
        public DynamicQuery UnionQuery { get; set; }
        public string TempName { get; set; }
    }
}
