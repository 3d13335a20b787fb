// Stand-in for a MongoDB server: none can be had on these machines. This file evaluates what the
// commands carry on stored documents: query filters (implicit equality, $eq $ne $gt $gte $lt $lte
// $in $nin $regex/$options, $and $or, dotted paths, arrays matched by element), sorts in MongoDB's
// type order, inclusion/exclusion projections, $set updates and $group with $sum.
using System.Text.RegularExpressions;
using MongoDB.Bson;

namespace MongoStandIn
{
    public static class Documents
    {
        public static bool Matches(BsonDocument doc, BsonDocument filter)
        {
            if (filter == null) return true;
            foreach (var e in filter)
            {
                bool ok = e.Name switch
                {
                    "$and" => e.Value.AsBsonArray.All(f => Matches(doc, f.AsBsonDocument)),
                    "$or" => e.Value.AsBsonArray.Any(f => Matches(doc, f.AsBsonDocument)),
                    _ when e.Name.StartsWith("$") => throw new NotSupportedException("unknown top level operator: " + e.Name),
                    _ => MatchCondition(Values(doc, e.Name), e.Value)
                };
                if (!ok) return false;
            }
            return true;
        }

        static bool IsOperatorDocument(BsonValue v) => v is BsonDocument d && d.ElementCount > 0 && d.GetElement(0).Name.StartsWith("$");

        static bool MatchCondition(List<BsonValue> values, BsonValue condition)
        {
            if (!IsOperatorDocument(condition)) return MatchOperator(values, "$eq", condition, null);
            var ops = (BsonDocument)condition;
            return ops.Where(op => op.Name != "$options").All(op => MatchOperator(values, op.Name, op.Value, ops));
        }

        static bool MatchOperator(List<BsonValue> values, string op, BsonValue arg, BsonDocument ops)
        {
            var each = Expand(values);
            switch (op)
            {
                case "$eq": return IsEqual(values, arg);
                case "$ne": return !IsEqual(values, arg);
                case "$in": return arg.AsBsonArray.Any(a => IsEqual(values, a));
                case "$nin": return !arg.AsBsonArray.Any(a => IsEqual(values, a));
                case "$gt": return each.Any(v => Rank(v) == Rank(arg) && Compare(v, arg) > 0);
                case "$gte": return each.Any(v => Rank(v) == Rank(arg) && Compare(v, arg) >= 0);
                case "$lt": return each.Any(v => Rank(v) == Rank(arg) && Compare(v, arg) < 0);
                case "$lte": return each.Any(v => Rank(v) == Rank(arg) && Compare(v, arg) <= 0);
                case "$regex":
                    var regex = arg as BsonRegularExpression ?? new BsonRegularExpression(arg.AsString, ops?.GetValue("$options", "").AsString ?? "");
                    return each.Any(v => IsMatch(regex, v));
                // Operators not listed here, such as $exists, $elemMatch, $size, $all and $type,
                // throw in this stub, while MongoDB evaluates them.
                default: throw new NotSupportedException("unknown operator: " + op);
            }
        }

        // Equality as MongoDB has it: null also matches a missing field, a regex matches strings,
        // and an array field matches when the array itself or one of its elements is equal.
        static bool IsEqual(List<BsonValue> values, BsonValue arg)
        {
            if (arg.IsBsonNull) return values.Count == 0 || Expand(values).Any(v => v.IsBsonNull);
            if (arg is BsonRegularExpression regex) return Expand(values).Any(v => IsMatch(regex, v));
            return Expand(values).Any(v => Equal(v, arg));
        }

        static IEnumerable<BsonValue> Expand(List<BsonValue> values) =>
            values.SelectMany(v => v is BsonArray a ? a.Prepend(v) : new[] { v });

        static bool IsMatch(BsonRegularExpression regex, BsonValue v)
        {
            if (!v.IsString) return false;
            var options = RegexOptions.None;
            foreach (char c in regex.Options)
                options |= c switch { 'i' => RegexOptions.IgnoreCase, 'm' => RegexOptions.Multiline, 's' => RegexOptions.Singleline, 'x' => RegexOptions.IgnorePatternWhitespace, _ => RegexOptions.None };
            return Regex.IsMatch(v.AsString, regex.Pattern, options);
        }

        // Every value found at a dotted path; a path goes through arrays into their documents, or
        // to one element by a numeric part.
        public static List<BsonValue> Values(BsonValue doc, string path)
        {
            var found = new List<BsonValue>();
            Collect(doc, path.Split('.'), 0, found);
            return found;
        }

        static void Collect(BsonValue v, string[] parts, int i, List<BsonValue> found)
        {
            if (i == parts.Length) found.Add(v);
            else if (v is BsonDocument d) { if (d.TryGetValue(parts[i], out var child)) Collect(child, parts, i + 1, found); }
            else if (v is BsonArray a)
            {
                if (int.TryParse(parts[i], out int k)) { if (k < a.Count) Collect(a[k], parts, i + 1, found); }
                else foreach (var el in a) if (el is BsonDocument) Collect(el, parts, i, found);
            }
        }

        // MongoDB's order of types: MinKey, null, numbers, strings, documents, arrays, binary,
        // ObjectId, booleans, dates, timestamps, regular expressions, MaxKey.
        static int Rank(BsonValue v) => v.BsonType switch
        {
            BsonType.MinKey => 0,
            BsonType.Null or BsonType.Undefined => 1,
            BsonType.Int32 or BsonType.Int64 or BsonType.Double or BsonType.Decimal128 => 2,
            BsonType.String or BsonType.Symbol => 3,
            BsonType.Document => 4,
            BsonType.Array => 5,
            BsonType.Binary => 6,
            BsonType.ObjectId => 7,
            BsonType.Boolean => 8,
            BsonType.DateTime => 9,
            BsonType.Timestamp => 10,
            BsonType.RegularExpression => 11,
            BsonType.MaxKey => 13,
            _ => 12
        };

        public static int Compare(BsonValue a, BsonValue b)
        {
            int r = Rank(a).CompareTo(Rank(b));
            if (r != 0) return r;
            switch (Rank(a))
            {
                case 1: return 0;
                case 2: return (a.IsInt32 || a.IsInt64) && (b.IsInt32 || b.IsInt64) ? a.ToInt64().CompareTo(b.ToInt64()) : a.ToDouble().CompareTo(b.ToDouble());
                case 3: return string.CompareOrdinal(a.ToString(), b.ToString());
                case 4:
                    var x = a.AsBsonDocument; var y = b.AsBsonDocument;
                    for (int i = 0; i < Math.Min(x.ElementCount, y.ElementCount); i++)
                    {
                        int c = string.CompareOrdinal(x.GetElement(i).Name, y.GetElement(i).Name);
                        if (c == 0) c = Compare(x[i], y[i]);
                        if (c != 0) return c;
                    }
                    return x.ElementCount.CompareTo(y.ElementCount);
                case 5:
                    var p = a.AsBsonArray; var q = b.AsBsonArray;
                    for (int i = 0; i < Math.Min(p.Count, q.Count); i++)
                    {
                        int c = Compare(p[i], q[i]);
                        if (c != 0) return c;
                    }
                    return p.Count.CompareTo(q.Count);
                default: return a.CompareTo(b);
            }
        }

        public static bool Equal(BsonValue a, BsonValue b) => Compare(a, b) == 0;

        public static List<BsonDocument> Sort(IEnumerable<BsonDocument> docs, BsonDocument sort)
        {
            if (sort == null || sort.ElementCount == 0) return docs.ToList();
            return docs.OrderBy(d => d, Comparer<BsonDocument>.Create((x, y) =>
            {
                foreach (var key in sort)
                {
                    int c = Compare(SortValue(x, key.Name), SortValue(y, key.Name));
                    if (c != 0) return key.Value.ToInt32() < 0 ? -c : c;
                }
                return 0;
            })).ToList();
        }

        /// <summary>
        /// An array field sorts here as one array value, ranked after documents, whereas MongoDB
        /// sorts it by its smallest element ascending and its largest descending.
        /// </summary>
        static BsonValue SortValue(BsonDocument doc, string path) => Values(doc, path).FirstOrDefault() ?? BsonNull.Value;

        // {a: 1, "b.c": 1} keeps those fields (and _id unless {_id: 0}); {a: 0} drops them.
        public static BsonDocument Project(BsonDocument doc, BsonDocument projection)
        {
            // A projection that mixes inclusions and exclusions (other than _id) is treated here
            // as an inclusion with the exclusions ignored, whereas MongoDB rejects it with an
            // error.
            bool include = projection.Any(e => e.Name != "_id" && IsTrue(e.Value));
            if (!include)
            {
                var copy = doc.DeepClone().AsBsonDocument;
                foreach (var e in projection.Where(e => !IsTrue(e.Value))) Unset(copy, e.Name);
                return copy;
            }
            var paths = projection.Where(e => e.Name != "_id" && IsTrue(e.Value)).Select(e => e.Name).ToList();
            if (!projection.Contains("_id") || IsTrue(projection["_id"])) paths.Add("_id");
            return Include(doc, paths);
        }

        static bool IsTrue(BsonValue v) => v.IsBoolean ? v.AsBoolean : !v.IsNumeric || v.ToDouble() != 0;

        static BsonDocument Include(BsonDocument doc, List<string> paths)
        {
            var result = new BsonDocument();
            foreach (var e in doc)
            {
                if (paths.Contains(e.Name)) { result.Add(e.Name, e.Value); continue; }
                var inner = paths.Where(p => p.StartsWith(e.Name + ".")).Select(p => p.Substring(e.Name.Length + 1)).ToList();
                if (inner.Count == 0) continue;
                if (e.Value is BsonDocument d) result.Add(e.Name, Include(d, inner));
                else if (e.Value is BsonArray a) result.Add(e.Name, new BsonArray(a.OfType<BsonDocument>().Select(x => Include(x, inner))));
            }
            return result;
        }

        public static void Apply(BsonDocument doc, BsonDocument update)
        {
            foreach (var op in update)
                foreach (var f in op.Value.AsBsonDocument)
                {
                    // Only $set is applied here; MongoDB also takes $inc, $unset, $push and other
                    // operators, and a replacement document without operators, which this code
                    // rejects by throwing.
                    if (op.Name != "$set") throw new NotSupportedException("unknown update operator: " + op.Name);
                    Set(doc, f.Name, f.Value.DeepClone());
                }
        }

        static void Set(BsonDocument doc, string path, BsonValue value)
        {
            var parts = path.Split('.');
            BsonValue current = doc;
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                if (current is BsonDocument d)
                {
                    if (last) { d[parts[i]] = value; return; }
                    // A scalar in the way, such as a number at "a" when setting "a.b", is replaced
                    // with a new document here, whereas MongoDB fails the update with an error.
                    if (!d.TryGetValue(parts[i], out var next) || !(next is BsonDocument || next is BsonArray)) d[parts[i]] = next = new BsonDocument();
                    current = next;
                }
                else if (current is BsonArray a && int.TryParse(parts[i], out int k))
                {
                    while (a.Count <= k) a.Add(BsonNull.Value);
                    if (last) { a[k] = value; return; }
                    if (!(a[k] is BsonDocument || a[k] is BsonArray)) a[k] = new BsonDocument();
                    current = a[k];
                }
                else throw new InvalidOperationException($"Cannot create field '{parts[i]}' in '{path}'");
            }
        }

        static void Unset(BsonDocument doc, string path)
        {
            int dot = path.LastIndexOf('.');
            // Only the first value at the parent path is used, so excluding "a.b" where a is an
            // array of documents removes nothing here, whereas MongoDB drops b from each element.
            var parent = dot < 0 ? doc : Values(doc, path.Substring(0, dot)).FirstOrDefault();
            string name = path.Substring(dot + 1);
            if (parent is BsonDocument d) d.Remove(name);
            else if (parent is BsonArray a && int.TryParse(name, out int k) && k < a.Count) a[k] = BsonNull.Value;
        }

        // A sum stays Int32 while it fits, as MongoDB's does; a double anywhere makes it a double.
        static BsonValue Sum(IEnumerable<BsonValue> values)
        {
            var numbers = values.Where(v => v.IsNumeric).ToList();
            // A Decimal128 addend makes the sum a double here, whereas MongoDB returns a
            // Decimal128.
            if (numbers.Any(v => v.IsDouble || v.IsDecimal128)) return numbers.Sum(v => v.ToDouble());
            long sum = numbers.Sum(v => v.ToInt64());
            return numbers.All(v => v.IsInt32) && sum >= int.MinValue && sum <= int.MaxValue ? new BsonInt32((int)sum) : new BsonInt64(sum);
        }

        static BsonValue Evaluate(BsonDocument doc, BsonValue expression)
        {
            if (expression.IsString && expression.AsString.StartsWith("$")) return Values(doc, expression.AsString.Substring(1)).FirstOrDefault() ?? BsonNull.Value;
            if (expression is BsonDocument d && !IsOperatorDocument(d)) return new BsonDocument(d.Select(e => new BsonElement(e.Name, Evaluate(doc, e.Value))));
            return expression;
        }

        public static List<BsonDocument> Group(List<BsonDocument> docs, BsonDocument spec)
        {
            var groups = new List<(BsonValue Key, List<BsonDocument> Docs)>();
            foreach (var doc in docs)
            {
                var key = Evaluate(doc, spec["_id"]);
                var group = groups.FirstOrDefault(g => Equal(g.Key, key));
                if (group.Docs == null) groups.Add(group = (key, new List<BsonDocument>()));
                group.Docs.Add(doc);
            }
            return groups.Select(g =>
            {
                var result = new BsonDocument("_id", g.Key);
                foreach (var field in spec.Where(e => e.Name != "_id"))
                {
                    var acc = field.Value.AsBsonDocument.GetElement(0);
                    // Only $sum is accepted here; MongoDB's $group also has accumulators such as
                    // $avg, $min, $max, $first and $push.
                    if (acc.Name != "$sum") throw new NotSupportedException("unknown group operator: " + acc.Name);
                    result[field.Name] = Sum(g.Docs.Select(d => Evaluate(d, acc.Value)));
                }
                return result;
            }).ToList();
        }
    }
}
