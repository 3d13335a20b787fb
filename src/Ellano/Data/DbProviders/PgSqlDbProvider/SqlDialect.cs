/*
 * Turns the library's query objects into PostgreSQL SQL text: where-expressions, aggregates,
 * formatted columns, pivots, selects, CREATE and ALTER TABLE statements, sort lists and COPY
 * commands. Each ToString overload handles one object type. Nested objects are rendered through
 * their own ToString(this) calls, which receive this dialect, so a Select reaches the expression
 * overload for its where, join and having conditions. Placeholders are written as '@' followed by
 * a name derived from the column or a stored parameter name. The command layer must bind values
 * under those same names. Identifiers pass through Bracket unchanged, so no quoting is added.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using IDbCommand = System.Data.IDbCommand;

namespace Ellano.Data.DbProviders.PgSqlDbProvider
{
    /// <summary>
    /// Holds no fields: every member returns constant text or builds a new string from its
    /// arguments, and only SetPagging writes into a builder that the caller passes in.
    /// </summary>
    public class SqlDialect : ISqlDialect
    {

        /// <summary>
        /// Insert-or-replace statements use the plain insert keyword, so this text adds no conflict
        /// handling.
        /// </summary>
        public string InsertOrReplace
        {
            get { return "insert"; }
        }

        public string GetIdentityQuery
        {
            // The {{pkcolumn}} token is left for the caller to fill; with a key column id it reads
            // 'returning id'.
            get { return "returning {{pkcolumn}}"; }
        }

        /// <summary>
        /// Only named parameters are reported as supported. The property is virtual so a derived
        /// dialect can answer otherwise.
        /// </summary>
        public virtual bool SupportNotNamedParameters => false;

        public char ParameterSymbol
        {
            // Matches the '@' that the expression renderers below write directly into their format
            // strings.
            get { return '@'; }
        }

        /// <summary>
        /// Returns the name as given, so mixed-case or reserved names reach the SQL exactly as
        /// passed.
        /// </summary>
        public string Bracket(string name)
        {
            return name;
        }

        /// <summary>
        /// Builds one string expression from all columns. Each column is cast to character
        /// varying(1000), coalesce turns null into '', and the pieces are joined with ||. For
        /// ["a","b"] the loop leaves a trailing '||', which Trim('|') strips, leaving one space at
        /// the end. An empty array returns an empty string.
        /// </summary>
        public string ConcatColumns(string[] columns)
        {
            var res = "";
            for (int idx = 0; idx < columns.Length; idx++)
            {
                res = res + "coalesce( cast(" + columns[idx] + " as character varying(1000)), '') ||";
            }
            return res.Trim('|');
        }

        /// <summary>
        /// Nothing is written when both values are zero. Otherwise limit is written for a nonzero
        /// max, so max 0 with offset 20 gives " offset 20". A zero or negative offset is omitted.
        /// </summary>
        public void SetPagging(StringBuilder select, int max, int offset)
        {
            if (max != 0 || offset != 0)
            {
                if (max != 0)
                    select.AppendFormat(" limit {0}", max);

                if (0 < offset)
                    select.AppendFormat(" offset {0}", offset);
            }

        }

        /// <summary>
        /// Renders one expression node by testing its runtime type in a fixed order. Some branches
        /// set text and fall through to the final return, while others return directly. A type that
        /// matches no branch yields an empty string. Each branch applies Not itself, either by
        /// swapping the operator or by writing 'not'.
        /// </summary>
        public string ToString(Exp expression)
        {
            var text = "";
            if (expression is BetweenExp)
            {
                var bt = expression as BetweenExp;
                var bex = Bracket(bt.Column);

                // Between is half-open: column >= min and column < max. The parameters are named
                // <column>_min and <column>_max. For column age with Not set, the result is 'not
                // (age >= @age_min and  age < @age_max)'.
                text = string.Format(expression.Not ? "{1}({0} >= @{2} and  {0} < @{3})" : "{0} >= @{2} and  {0} < @{3}", bex, expression.Not ? "not " : string.Empty, bex + "_min", bex + "_max");
            }
            else if (expression is EqualColumnExp)
            {
                var be = expression as EqualColumnExp;
                // Both sides are column expressions rendered through this dialect, and Not turns =
                // into <>.
                text = string.Format("{0} {1} {2}", be.Column1.ToString(this), expression.Not ? "<>" : "=", be.Column2.ToString(this));
            }
            else if (expression is EqualExp)
            {
                var be = expression as EqualExp;
                var paramname = be.Paramname;
                var pf = "@";
                var upper = "";

                // When the value is a column reference, Paramname and Value are written as two
                // bare names joined by = or <>, with no '@' prefix.
                if ((be.Valueiscolumn))
                {
                    pf = "";
                }
                if (be.Valueiscolumn)
                    text = string.Format("{0} {1} {2}", be.Paramname, expression.Not ? "<>" : "=", be.Value);
                else
                {
                    // For a parameter value, the column is compared with @Paramname, and
                    // CaseInSensitive wraps the column in upper(). Because upper stays empty, the
                    // parameter side is only parenthesised, e.g. 'upper(name)=(@name)'.
                    if (expression.Not)
                    {

                        return be.CaseInSensitive ? string.Format("upper({0})<>" + upper + "(" + pf + "{1})", be.Column, paramname) : string.Format(upper + "({0})<>" + upper + "(" + pf + "{1})", be.Column, paramname);
                    }
                    else
                    {
                        return be.CaseInSensitive ? string.Format("upper({0})=" + upper + "(" + pf + "{1})", be.Column, paramname) : string.Format(upper + "({0})=" + upper + "(" + pf + "{1})", be.Column, paramname);

                    }
                }

            }
            else if (expression is InExp)
            {
                var be = expression as InExp;
                // An empty value array renders "1 = 0", which never matches, or "1 = 1" for
                // "not in", and avoids the invalid "in ()".
                if ((be.Values != null) && (be.Values.Length == 0))
                    return expression.Not ? "1 = 1" : "1 = 0";

                var sb = new StringBuilder();
                var sColumn = be.Column;
                var bex = Bracket(sColumn);
                // Each value gets its own placeholder named column_index. Three values on status
                // give 'status in (@status_0,@status_1,@status_2)'; the trailing comma is trimmed
                // before the closing parenthesis.
                sb.AppendFormat("{0} {1}in (", bex, expression.Not ? "not " : string.Empty);

                if (be.Values != null)
                {
                    for (int i = 0; i < be.Values.Length; i++)
                    {
                        var sparam = bex + "_" + i.ToString();
                        sb.AppendFormat("@{0},", sparam);
                    }
                }
                // A subquery's rendered text is appended inside the same parentheses.
                if (be.SubQuery != null)
                {
                    sb.Append(be.SubQuery.ToString(this));
                }
                text = sb.ToString().TrimEnd(',') + ")";
            }
            else if (expression is InListExp)
            {
                var be = expression as InListExp;

                var sColumn = be.Column;
                var bex = Bracket(sColumn);

                var sparam = bex;

                // A non-null Value compares with one placeholder named after the column. A null
                // Value renders 'is null' or 'is not null' instead, since '= null' never matches
                // in SQL.
                text = be.Value != null ? string.Format("{0} {1} @{2}", bex, expression.Not ? "<> " : "= ", sparam) : string.Format("{0} is {1}null", bex, expression.Not ? "not " : string.Empty);
            }
            else if (expression is InQueryExp)
            {
                var be = expression as InQueryExp;
                // Rendered the same way as EqualColumnExp: two column expressions joined by = or
                // <>.
                text = string.Format("{0} {1} {2}", be.Column1.ToString(this), expression.Not ? "<>" : "=", be.Column2.ToString(this));
            }
            else if (expression is JunctionExp)
            {
                var je = expression as JunctionExp;
                // A child junction whose connective differs from this one is parenthesised so
                // precedence holds, as in 'a and (b or c)'. Children with the same connective stay
                // flat, since and and or are associative.
                var format = (je.Exp1 is JunctionExp && (je.Exp1 as JunctionExp).And != je.And) ? "({0})" : "{0}";
                format += " {1} ";
                format += (je.Exp2 is JunctionExp && (je.Exp2 as JunctionExp).And != je.And) ? "({2})" : "{2}";
                // Negation follows De Morgan's law. 'not (a and b)' renders as (not a) or (not b):
                // each child is negated through the ! operator on Exp, and the connective is
                // swapped.
                return expression.Not ? string.Format(format, (!je.Exp1).ToString(this), je.And ? "or" : "and", (!je.Exp2).ToString(this)) : string.Format(format, je.Exp1.ToString(this), je.And ? "and" : "or", je.Exp2.ToString(this));
            }
            else if (expression is LGColumnExp)
            {
                var be = expression as LGColumnExp;
                // The rendered column supplies both the left side and the parameter name, so
                // column age with Equal gives 'age <= @age'. Not swaps < for >, keeping the
                // optional =.
                return expression.Not ? string.Format("{0} >{1} @{0}", be.Column.ToString(this), be.Equal ? "=" : string.Empty) : string.Format("{0} <{1} @{0}", be.Column.ToString(this), be.Equal ? "=" : string.Empty);
            }
            else if (expression is LGExp)
            {
                var be = expression as LGExp;
                var sColumn = be.Column.ToString(this);
                // A column value is written bare; otherwise the right side is @Paramname. Not
                // swaps < for > here too, and both forms end with a space.
                if (be.Valueiscolumn)
                {
                    return expression.Not ? string.Format("{0} >{1} {2} ", sColumn, be.Equal ? "=" : string.Empty, be.Value) : string.Format("{0} <{1} {2} ", sColumn, be.Equal ? "=" : string.Empty, be.Value);
                }
                else
                {
                    return expression.Not ? string.Format("{0} >{1} @{2} ", sColumn, be.Equal ? "=" : string.Empty, be.Paramname) : string.Format("{0} <{1} @{2} ", sColumn, be.Equal ? "=" : string.Empty, be.Paramname);
                }



            }
            else if (expression is LikeExp)
            {
                var le = (expression as LikeExp);
                var format = "{0}";
                var text2 = le.Str;
                // With Withoutspaces set, spaces are stripped from the column in SQL through
                // Replace and from text2 here. text2 only decides the null branch below, because
                // the pattern itself appears in the SQL only as @ParamName.
                if (le.Withoutspaces && le.Str != null)
                {
                    format = "Replace({0},' ','')";
                    text2 = text2.Replace(" ", "");
                }
                else
                {
                    format = "{0}";
                }



                // ilike is PostgreSQL's case-insensitive LIKE. A null Str renders an is-null test
                // instead of a pattern match.
                return text2 != null ? string.Format(format + " {1} ilike @{2}", Bracket(le.Column), expression.Not ? "not " : string.Empty, le.ParamName) : string.Format("{0} is {1} null", Bracket(le.Column), expression.Not ? "not " : string.Empty);


            }

            else if (expression is SubExp)
            {
                var se = expression as SubExp;
                // Wraps the rendered subquery in parentheses and appends ' as Alias' only when an
                // alias is set, so it can serve as a derived table or a column.
                return string.Format("({0}){1}", se.SubQuery.ToString(this), string.IsNullOrEmpty(se.Alias) ? string.Empty : " as " + se.Alias);
            }
            else if (expression is NullExp)
            {
                var ne = expression as NullExp;
                // The column is written as stored, without going through Bracket.
                text = expression.Not ? string.Format("{0} is not null", ne.Column) : string.Format("{0} is null", ne.Column);
            }
            return text;
        }

        /// <summary>
        /// Renders 'Type(column) as alias', where Type is the aggregate type's enum text and a
        /// missing column becomes *. Without an alias, a * aggregate is aliased by that enum text
        /// and any other aggregate by its column name. Pivot aggregates omit the alias because the
        /// pivot renderer adds its own after the FILTER clause.
        /// </summary>
        public string ToString(SelectAgregate aggr)
        {
            var name = aggr.Column == null ? "*" : Bracket(aggr.Column);

            var alias = aggr.Alias == null ? (name == "*" ? aggr.AgregateType.ToString() : name) : aggr.Alias;

            var format = "{0}({1}) as {2}";

            return string.Format((aggr.IsPivot) ? "{0}({1})" : format, aggr.AgregateType.ToString(), name, alias);

        }

        /// <summary>
        /// Wraps the column in to_char with a format picture. For DateTime columns, Year maps to
        /// YYYY and MonthName to Mon. Any other combination uses the Format enum's name as the
        /// picture text. Pivot columns skip the 'as DisplayName' alias.
        /// </summary>
        public string ToString(FormatColumn frmtCol)
        {
            var format = frmtCol.Format.ToString();

            if (frmtCol.DataType == DataType.DateTime)
            {
                switch (frmtCol.Format)
                {
                    case Format.Year: format = "YYYY"; break;
                    case Format.MonthName: format = "Mon"; break;
                }
            }
            var sqlformat = "{0}({1},'{2}') as {3}";
            return string.Format((frmtCol.IsPivot) ? "{0}({1},'{2}')" : sqlformat, "to_char", frmtCol.Name, format, frmtCol.DisplayName);
        }

        /// <summary>
        /// Builds one output column per pivot row value using PostgreSQL's aggregate FILTER clause.
        /// For row value East, pivot column region and aggregate AGG(amount), it gives
        /// 'COALESCE(AGG(amount) FILTER(WHERE region = 'East'),0) as "East"'. Single quotes in the
        /// value are doubled for the literal and double quotes for the alias. COALESCE turns a
        /// group with no matching rows into 0. No rows returns an empty string.
        /// </summary>
        public string ToString(Pivot pivot)
        {
            var sb = "";
            var rows = "";

            if ((pivot.rows.Count) > 0)
            {
                foreach (var row in pivot.rows)
                {
                    sb = sb + " COALESCE(" + pivot.aggregationType.ToString(this) + " FILTER(WHERE " + pivot.pivotColumn.ToString(this) + " = '" + (row?.ToString()?.Replace("'", "''")) + "'),0) as \"" + (row?.ToString()?.Replace("\"", "\"\"")) + "\",";
                }
                rows = sb.ToString().TrimEnd(',');
            }
            return rows;

        }

        /// <summary>
        /// Clauses are appended in this fixed order: columns, pivot, from, joins, where, group by,
        /// having, unions, order by, row lock, paging.
        /// </summary>
        public string ToString(Select select)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("select ");
            if (select.GetDistinct())
                sql.Append("distinct ");

            var columns = select.GetSelectedColumns();
            // Asking for all columns and passing an empty column list both produce *.
            if (select.GetAllColumns() || (columns.Count == 0))
            {
                sql.Append("*");
            }
            else
            {
                columns.ForEach(column => sql.AppendFormat("{0}, ", column.ToString(this)));
                // Drops the ', ' left after the last column; the table list and the group by list
                // are trimmed the same way.
                sql.Remove(sql.Length - 2, 2);
            }
            if ((select.Pivot() != null))
            {
                var pivots = select.Pivot().ToString(this);

                // Pivot columns are appended after a comma, following the regular column list.
                sql.Append("," + pivots);
            }
            sql.Append(" from ");
            var query = select.GetQuery();
            if (!string.IsNullOrEmpty(query))
            {
                // A raw query string takes precedence over the table list and is wrapped as a
                // derived table aliased q.
                sql.Append("(" + query + ")q");
            }
            else
            {
                var tables = select.GetSelectedTables();
                tables.ForEach(table => sql.AppendFormat("{0}, ", table.ToString(this)));
                sql.Remove(sql.Length - 2, 2);
            }
            var joins = select.GetJoins();
            if (0 < joins.Count)
            {
                foreach (var joinInfo in joins)
                {
                    if (joinInfo.JoinType == Select.SqlJoin.InnerJoin)
                        sql.Append(" inner join ");

                    if (joinInfo.JoinType == Select.SqlJoin.LeftJoin)
                        sql.Append(" left outer join ");

                    if (joinInfo.JoinType == Select.SqlJoin.RightJoin)
                        sql.Append(" right outer join ");
                    sql.AppendFormat("{0} on {1}", joinInfo.With.ToString(this), joinInfo.On.ToString(this));
                }
            }
            var expression = select.Where();
            if (expression != Exp.Empty)
                sql.AppendFormat(" where {0}", expression.ToString(this));

            var groups = select.GetGroupBy();
            if (0 < groups.Count)
            {
                sql.Append(" group by ");
                foreach (var group in groups)
                {
                    // Plain string entries pass through Bracket, and other group items render
                    // through their own ToString().
                    sql.AppendFormat("{0}, ", group is string ? Bracket(group.ToString()) : group.ToString());
                }
                sql.Remove(sql.Length - 2, 2);
            }

            expression = select.Having();
            if (expression != Exp.Empty)
                sql.AppendFormat(" having {0}", expression.ToString(this));

            var unions = select.Unions();
            // Unions come after having and before order by, FOR UPDATE and paging, so those
            // trailing clauses follow the last union's text.
            unions.ForEach(u => sql.AppendFormat(" union {0}", u.ToString(this)));

            var orderby = select.OrderBy();
            if (0 < orderby.Count)
            {
                sql.Append(" order by ");
                sql.Append(ToString(orderby));
            }
            sql = (select.IsRowLockEnabled()) ? sql.Append(" FOR UPDATE ") : sql;

            SetPagging(sql, select.MaxResults(), select.FirstResult());

            return sql.ToString();
        }

        /// <summary>
        /// Builds CREATE TABLE with a lower-cased table name, one definition per column, a PRIMARY
        /// KEY clause and any foreign key constraints. The key column gets bigserial for an
        /// identity BigInt and an identity column for an identity Int; otherwise it is bigint. A
        /// partition column is added to the primary key, which PostgreSQL requires on partitioned
        /// tables, and PARTITION BY LIST is appended.
        /// </summary>
        public string ToString(Create create)
        {
            var cols = "";
            var fkeys = "";
            var pk = create.GetPrimaryKey();
            var isIdentity = create.GetIsIdentity();
            foreach (var column in create.GetColumns())
            {
                var foreignkeys = column.foreignkeys;
                if (column.Name == pk)
                {

                    var pkDefinition = "";

                    if (isIdentity && column.DataType.ToString() == DataType.BigInt.ToString())
                    {
                        pkDefinition = pk.ToLower() + " bigserial,";
                    }
                    else if (isIdentity && column.DataType.ToString() == DataType.Int.ToString())

                    {
                        pkDefinition = pk.ToLower() + " int GENERATED BY DEFAULT AS IDENTITY (START WITH 1 INCREMENT BY 1),";
                    }
                    else
                        pkDefinition = pk.ToLower() + " bigint,";
                    cols = cols + pkDefinition;
                }
                else
                {
                    cols = cols + column.Name;
                    var allownull = "Null";

                    if (column.AllowNull)
                    {
                        allownull = "Not Null";
                    }

                    // Types not listed in the switch fall back to the lower-cased enum name.
                    var datatype = column.DataType.ToString().ToLower();

                    switch (column.DataType)
                    {
                        // Timestamp defaults are quoted as literals, while numeric and boolean
                        // defaults are written bare.
                        case DataType.Int: datatype = "int  default " + column.DefaultValue?.ToString() + "  "; break;
                        case DataType.BigInt: datatype = "bigint default " + column.DefaultValue?.ToString() + "  "; break;
                        case DataType.Decimal: datatype = "decimal default " + column.DefaultValue?.ToString() + "  "; break;
                        case DataType.Blob: datatype = "BYTEA"; break;
                        case DataType.DateTimeNT: datatype = "timestamp without time zone default '" + column.DefaultValue?.ToString() + "'  "; break;
                        case DataType.DateTime: datatype = "timestamp default '" + column.DefaultValue?.ToString() + "'  "; break;
                        case DataType.NVarchar: datatype = "character varying(" + column.Length.ToString() + ")"; break;
                        case DataType.Bool: datatype = "boolean default " + column.DefaultValue?.ToString() + "  "; break;
                    }
                    cols = cols + " " + datatype + " " + allownull + ",";
                }
                // Each foreign key adds ', CONSTRAINT col FOREIGN KEY(col) REFERENCES
                // table(column)', and the leading comma lets it follow the PRIMARY KEY clause
                // inside the parentheses. The constraint takes the column's name, and With is read
                // as a SqlIdentifier.
                foreach (ForeignKeyInfo foreignkey in foreignkeys)
                {
                    fkeys = fkeys + ",";
                    var sid = (foreignkey.With as SqlIdentifier);
                    var sidi = (sid.Identifier);
                    fkeys = fkeys + " CONSTRAINT  " + column.Name + "  FOREIGN KEY(" + column.Name + ")  REFERENCES " + sidi + "(" + foreignkey.Column + ")";
                }

            }

            // Every column definition ends in a comma, so PRIMARY KEY can follow directly. A table
            // t whose identity BigInt key is id gives 'CREATE TABLE t(id bigserial, PRIMARY
            // KEY(id))'.
            var cols2 = "";
            if (!string.IsNullOrEmpty(create.GetPartitionColumn()))
            {
                cols2 = "," + create.GetPartitionColumn().ToLower();
            }

            // sql statement
            var sql = "CREATE TABLE " + create.GetTableName().ToLower() + "(" + cols + " PRIMARY KEY(" + pk.ToLower() + cols2 + ")" + fkeys + ")";

            if (!string.IsNullOrEmpty(create.GetPartitionColumn()))
            {
                sql = sql + " PARTITION BY LIST(" + create.GetPartitionColumn().ToLower() + ")";
            }

            return sql;

        }

        /// <summary>
        /// Builds one ALTER TABLE text from per-column change requests. When GetRenameTable differs
        /// from GetTableName, the first name is renamed to the second, and the clauses go to a
        /// second ALTER TABLE on the new name. Every clause ends in a comma. Adds, column renames,
        /// null changes, unique changes and type changes come in column order.
        /// </summary>
        public string ToString(Alter alter)
        {
            var cols = "";
            var renameTable = alter.GetRenameTable();
            var tableName = alter.GetTableName();

            cols = "ALTER TABLE " + renameTable;
            if (renameTable != tableName)
            {
                cols = "ALTER TABLE " + renameTable + " RENAME TO  " + tableName + "; ALTER TABLE " + tableName;
            }

            var columns = alter.GetColumns();
            foreach (var column in columns)
            {
                if (column.ModifyType == ModifyType.Add || column.ModifyType == ModifyType.AddIfNotExists)
                {
                    var foreignkeys = column.foreignkeys;
                    var datatype = column.DataType.ToString().ToLower();

                    switch (column.DataType)
                    {
                        case DataType.Int: datatype = "int  default " + column.DefaultValue?.ToString() + "  "; break;
                        case DataType.BigInt: datatype = "bigint default " + column.DefaultValue?.ToString() + "  "; break;
                        case DataType.Decimal: datatype = "decimal default " + column.DefaultValue?.ToString() + "  "; break;
                        case DataType.Blob: datatype = "BYTEA"; break;
                        case DataType.DateTimeNT: datatype = "timestamp without time zone default '" + column.DefaultValue?.ToString() + "'  "; break;
                        case DataType.DateTime: datatype = "timestamp default '" + column.DefaultValue?.ToString() + "'  "; break;
                        case DataType.NVarchar: datatype = "character varying(" + column.Length.ToString() + ")"; break;
                        case DataType.Bool: datatype = "boolean default " + column.DefaultValue?.ToString() + "  "; break;
                    }


                    // A column with foreign keys is added first, followed by ADD CONSTRAINT clauses,
                    // each named after the column and closed by a comma.
                    if (foreignkeys.Count != 0)
                    {
                        var addfkeys = "";
                        foreach (ForeignKeyInfo foreignkey in foreignkeys)
                        {
                            var sid = (foreignkey.With as SqlIdentifier);
                            var sidi = (sid.Identifier);
                            addfkeys = addfkeys + " Add CONSTRAINT  " + column.Name + "  FOREIGN KEY(" + column.Name + ")  REFERENCES " + sidi + "(" + foreignkey.Column + "),";

                        }
                        // The ADD COLUMN clause precedes its constraints, which refer to the new
                        // column.
                        cols = cols + " ADD COLUMN " + (column.AppendIfNotExists ? " IF NOT EXISTS " : "") + column.Name + " " + datatype + "," + addfkeys;
                    }
                    else
                    {
                        var exists = "";
                        if (column.AppendIfNotExists)
                            exists = " IF NOT EXISTS ";
                        cols = cols + " ADD COLUMN " + exists + column.Name + " " + datatype + ",";

                    }




                }
                if (column.ModifyType == ModifyType.Rename)
                {
                    cols = cols + " RENAME COLUMN " + column.ReName + " TO " + column.Name + ",";
                }

                if (column.ModifyType == ModifyType.AlterNotNull)
                {
                    if (column.AllowNull)
                    {
                        cols = cols + "  ALTER COLUMN " + column.Name + " SET NOT NULL,";
                    }
                    else
                    {
                        cols = cols + "  ALTER COLUMN " + column.Name + " DROP NOT NULL,";
                    }

                }
                if (column.ModifyType == ModifyType.AlterUnique)
                {
                    if (column.Unique)
                    {
                        // The unique constraint is named table_column, and the drop uses the same
                        // name, so the two stay paired. IF EXISTS lets the drop pass when no such
                        // constraint exists.
                        cols = cols + " ADD CONSTRAINT " + column.TableName + "_" + column.Name + " UNIQUE (" + column.Name + "),";
                    }
                    else
                    {
                        cols = cols + "  DROP  CONSTRAINT  IF EXISTS " + column.TableName + "_" + column.Name + ",";
                    }

                }
                if (column.ModifyType == ModifyType.Modify)
                {
                    var datatype = column.DataType.ToString().ToLower();
                    switch (column.DataType)
                    {
                        // Type changes write only the new type, with no default clause.
                        case DataType.Int: datatype = "int  "; break;
                        case DataType.BigInt: datatype = "bigint  "; break;
                        case DataType.Decimal: datatype = "decimal   "; break;
                        case DataType.Blob: datatype = "BYTEA "; break;
                        case DataType.DateTimeNT: datatype = "timestamp without time zone   "; break;
                        case DataType.DateTime: datatype = "timestamp   "; break;
                        case DataType.NVarchar: datatype = "character varying(" + column.Length.ToString() + ")"; break;
                        case DataType.Bool: datatype = "boolean  "; break;
                    }

                    cols = cols + " ALTER COLUMN " + column.Name + " TYPE " + datatype + ",";

                }

            }
            // Separate passes put every constraint rename after all column clauses, and every
            // constraint drop after those, whatever their place in the column list.
            foreach (var column in columns)
            {
                if (column.ModifyType == ModifyType.AlterConstraintPkName)
                {
                    cols = cols + "  RENAME CONSTRAINT " + column.ReName.ToString().ToLower() + " TO " + column.Name + ",";
                }
            }



            foreach (var column in columns)
            {
                if (column.ModifyType == ModifyType.AlterConstraintPkDrop)
                {
                    cols = cols + "  Drop CONSTRAINT IF EXISTS " + column.Name.ToString().ToLower() + ",";
                }
            }

            if (renameTable == tableName)
            {
                // The final comma becomes the statement terminator.
                cols = cols.Substring(0, cols.Length - 1) + ";";
            }
            else
            {
                // After a rename, column clauses follow a second ALTER TABLE on the new name;
                // with no clauses only the rename is returned.
                cols = cols.EndsWith(",") ? cols.Substring(0, cols.Length - 1) + ";" : "ALTER TABLE " + renameTable + " RENAME TO  " + tableName;
            }


            return cols;


        }

        /// <summary>
        /// Joins the rendered sorts with ', '. TrimEnd removes every trailing comma and space
        /// character, and an empty list yields an empty string.
        /// </summary>
        public string ToString(SortList sortlist)
        {
            var text = "";
            foreach (Sort sort in sortlist)
            {
                text = text + sort.ToString(this) + ", ";
            }
            return text.TrimEnd(", ".ToCharArray());
        }

        public string ToString(Sort sort)
        {
            // A named property is written as is; otherwise the numeric position is used, as in
            // 'order by 2 desc'. Any order other than Asc is written as desc.
            string text = string.IsNullOrEmpty(sort.PropertyName) ? Bracket(sort.Postion.ToString()) : sort.PropertyName;
            text += sort.Order == SortOrder.Asc ? " asc" : " desc";
            return text;
        }

        /// <summary>
        /// Builds a PostgreSQL COPY ... FROM 'file' command, which reads a file on the database
        /// server into the table. Quotes in the path and the delimiter are doubled to keep them
        /// inside their literals. Only a lower-case .csv extension adds 'csv header', which parses
        /// CSV and skips the first line; .CSV does not match.
        /// </summary>
        public string ToString(Copy copy)
        {
            var sql = new StringBuilder();
            sql.Append("copy ");
            sql.Append(copy.GetTableName());
            var columns = copy.GetSelectedColumns();
            if (columns.Count != 0)
            {
                sql.Append(" (");
                columns.ForEach(column => sql.AppendFormat("{0}, ", column.ToString(this)));
                sql.Remove(sql.Length - 2, 2);
                sql.Append(") ");
            }
            sql.AppendFormat(" from '{0}'", (copy.GetFilePath()?.Replace("'", "''")));
            var delimeter = copy.GetDelimiter();
            if (!string.IsNullOrEmpty(delimeter))
            {
                sql.AppendFormat(" delimiter '{0}'", delimeter.Replace("'", "''"));
            }

            var extension = new FileInfo(copy.GetFilePath()).Extension;
            if (extension == ".csv")
                sql.Append(" csv header ");


            return sql.ToString();

        }
    }
}
