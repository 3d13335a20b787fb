/*
 * Implements the dialect interface for MongoDB by turning filter expressions and sort lists into
 * JSON text built with the driver's builders. ToString(Exp) switches on the expression's runtime
 * type, builds a FilterDefinition over BsonDocument and renders it through MongoExtensions.
 * Junctions call back into the dialect for their operands and rejoin the JSON those calls return.
 * Sorts are rendered the same way, while statement kinds such as Select, Update or Create throw
 * NotSupportedException.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using MongoDB.Bson;
using MongoDB.Driver;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;

namespace Ellano.Data.DbProviders.MongoDbProvider
{
    public class NoSqlDialect : ISqlDialect
    {
        #region Implementation of ISqlDialect 

        public string InsertOrReplace
        {
            get { return "insert"; }
        }

        public string GetIdentityQuery
        {
            get { return "return {{pkcolumn}}"; }
        }

        public virtual bool SupportNotNamedParameters 
        {
            get { return false; }
        }

        public char ParameterSymbol 
        { 
            get { return '@'; } 
        }

        public string ConcatColumns(string[] columns)
        {
            return "";
        }

        public string Bracket(string name)
        {
            return name;            
        }

        /// <summary>
        /// The offset is appended only when a positive limit is set: max 10 with offset 20 appends
        /// " limit 10 offset 20", and a zero or negative max adds nothing, even when an offset is
        /// given.
        /// </summary>
        public void SetPagging(StringBuilder select, int max, int offset)
        {
            if (0 < max)
            {
                select.AppendFormat(" limit {0}", max);
                if (0 < offset)
                    select.AppendFormat(" offset {0}", offset);
            }
        }

        public string ToString(Exp expression)
        {
            var expType = expression.GetType();

            // Starting from the empty filter means any expression that leaves filter unchanged
            // renders as {} and matches every document.
            var filter = FilterDefinition<BsonDocument>.Empty;

            if (expression is BetweenExp)
            {
                var exp = expression as BetweenExp;
                object minValue = exp.MinValue;
                object maxValue = exp.MaxValue;

                // When both ends of a DateTime range print the same, the upper bound is moved 24
                // hours past the lower one, so a range from a midnight to that same midnight
                // covers the whole day. Bounds that differ are used as given.
                if (exp.MinValue.GetType() == typeof(DateTime))
                {
                    if (minValue.ToString() == maxValue.ToString())
                    {
                        maxValue = DateTime.Parse(maxValue.ToString()).AddHours(24);
                    }
                }

                // Both bounds are inclusive ($gte and $lte joined by $and), and Not wraps the
                // whole range so that values outside it are selected.
                filter = Builders<BsonDocument>.Filter.Gte(exp.Column, minValue) & Builders<BsonDocument>.Filter.Lte(exp.Column, maxValue);
                if (expression.Not)
                    filter = Builders<BsonDocument>.Filter.Not(filter);
            }
            else if (expression is EqualExp)
            {
                var exp = expression as EqualExp;
                // Not turns equality into $ne.
                filter = expression.Not ? Builders<BsonDocument>.Filter.Ne(exp.Column, exp.Value) : Builders<BsonDocument>.Filter.Eq(exp.Column, exp.Value);
            }
            else if (expression is InExp)
            {
                var exp = expression as InExp;
                // Not selects $nin, otherwise $in, over the Values collection.
                filter = expression.Not ? Builders<BsonDocument>.Filter.Nin(exp.Column, exp.Values) : Builders<BsonDocument>.Filter.In(exp.Column, exp.Values);
            }
            else if (expression is InListExp)
            {
                var exp = expression as InListExp;
            }
            else if (expression is InQueryExp)
            {
                var exp = expression as InQueryExp;
            }
            else if (expression is JunctionExp)
            {
                var exp = expression as JunctionExp;

                // Each operand is rendered to JSON through this dialect and then wrapped as a
                // JsonFilterDefinition so the driver can join the two: And gives an $and of both,
                // otherwise an $or.
                filter = exp.And ? new JsonFilterDefinition<BsonDocument>(exp.Exp1.ToString(this)) & new JsonFilterDefinition<BsonDocument>(exp.Exp2.ToString(this)) :
                                   new JsonFilterDefinition<BsonDocument>(exp.Exp1.ToString(this)) | new JsonFilterDefinition<BsonDocument>(exp.Exp2.ToString(this));
            }
            else if (expression is LGColumnExp)
            {
                var exp = expression as LGColumnExp;
            }
            else if (expression is LGExp)
            {
                var exp = expression as LGExp;

                // The plain form is a less-than test on the column identifier, and Not moves it to
                // the greater-than side. Equal picks the inclusive operator in both cases, so
                // Equal with Not yields $gte.
                if (expression.Not)
                {
                    filter = exp.Equal ? Builders<BsonDocument>.Filter.Gte(exp.Column.Identifier, exp.Value) : Builders<BsonDocument>.Filter.Gt(exp.Column.Identifier, exp.Value);
                }
                else
                {                    
                    filter = exp.Equal ? Builders<BsonDocument>.Filter.Lte(exp.Column.Identifier, exp.Value) : Builders<BsonDocument>.Filter.Lt(exp.Column.Identifier, exp.Value);
                }                
            }
            else if (expression is LikeExp)
            {
                var exp = expression as LikeExp;

                // The pattern is anchored and its wildcards mapped, so "%abc%" becomes a
                // case-insensitive "contains abc" match. Regex.Escape leaves % and _ untouched,
                // so they are replaced after escaping.
                string likeStr = "^" + System.Text.RegularExpressions.Regex.Escape(exp.Str).Replace("%", ".*").Replace("_", ".") + "$";
                // Option s lets . match line breaks, so a % wildcard also spans multi-line values;
                // i is the case-insensitive flag.
                filter = Builders<BsonDocument>.Filter.Regex(exp.Column, new BsonRegularExpression(likeStr, "is"));
                if (expression.Not)
                    filter = Builders<BsonDocument>.Filter.Not(filter);
            }
            else if (expression is SubExp)
            {
                var exp = expression as SubExp;
            }

            // For example, an EqualExp on column Name with value "x" becomes { "Name" : "x" }.
            return filter.RenderToBsonDocument().ToJson();
        }

        public string ToString(Select select)
        {
            // Statement types are not produced by this dialect, and every such overload throws.
            throw new NotSupportedException();
        }

        public string ToString(Update update)
        {
            throw new NotSupportedException();
        }

        public string ToString(Delete delete)
        {
            throw new NotSupportedException();            
        }

        public string ToString(Create create)
        {
            throw new NotSupportedException();
        }

        public string ToString(Alter alter)
        {
            throw new NotSupportedException();
        }

        public string ToString(Drop drop)
        {
            throw new NotSupportedException();
        }

        public string ToString(Pivot pivot)
        {
            throw new NotSupportedException();
        }

        public string ToString(SelectAgregate agregate)
        {
            throw new NotSupportedException();
        }

        public string ToString(FormatColumn format)
        {
            throw new NotSupportedException();
        }

        public string ToString(SortList sortlist)
        {            
            // Null means no key has been added yet, and it stays null for an empty list.
            SortDefinition<object> querySort = null;
            SortDefinitionBuilder<object> sortBuilder = new SortDefinitionBuilder<object>();

            foreach (var sort in sortlist)
            {
                SortDefinition<object> sd = sort.Order == Enums.SortOrder.Asc
                    ? sortBuilder.Ascending(sort.PropertyName)
                    : sortBuilder.Descending(sort.PropertyName);

                // Each new key is placed after the earlier ones, so the first list entry is
                // the primary sort key. For [A asc, B desc] the result is { A: 1, B: -1 }.
                querySort =
                    querySort == null ? sd : sortBuilder.Combine(new[] { querySort, sd });
            }

            // An empty list returns an empty string rather than {}.
            return querySort == null ? string.Empty : querySort.RenderToBsonDocument();
        }

        public string ToString(Sort sort)
        {
            // A single sort renders as one key; for example, Age descending gives { "Age" : -1 }.
            SortDefinition<object> querySort = sort.Order == Enums.SortOrder.Asc
                ? Builders<object>.Sort.Ascending(sort.PropertyName)
                : Builders<object>.Sort.Descending(sort.PropertyName);

            return querySort == null ? string.Empty : querySort.RenderToBsonDocument();
        }

        public string ToString(Copy copy)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
