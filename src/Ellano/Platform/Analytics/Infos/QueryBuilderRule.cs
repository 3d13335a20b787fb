/*
 * Recursive rule tree node: Condition and the nested Rules form a group, while Field, Operator and
 * Value form a single test. Id and Value are typed object, so they accept any type.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Analytics.Infos
{
    public class QueryBuilderRule
    {
        public string Condition { get; set; }
        public List<QueryBuilderRule> Rules { get; set; }
        public object Id { get; set; }
        public string Field { get; set; }
        public string Type { get; set; }
        public string Input { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
    }
}
