/*
 * Holds an ordered, mutable list of GroupBy entries by forwarding every IList and ICollection
 * member to a private List<GroupBy>, so ordering, index bounds and enumeration follow List rules.
 * Duplicates are kept, and lookups compare GroupBy instances by reference because GroupBy does not
 * override Equals.
 */
namespace Ellano.Data.Grouping
{
    using System.Collections.Generic;
    using Ellano.Data.Sql;

    [Serializable()]
    public class GroupByList : IList<GroupBy>
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so it is never null.
        /// </summary>
        private readonly List<GroupBy> _grouplist;

        /// <summary>
        /// Initializes a new empty instance of the GroupByList class.
        /// </summary>
        public GroupByList()
        {
            _grouplist = new List<GroupBy>();
        }

        #region IList<GroupBys> Members

        /// <summary>
        /// Matches by reference: if only one GroupBy.Column("Name") result was added, a second,
        /// separate one gives -1.
        /// </summary>
        public int IndexOf(GroupBy item)
        {
            return _grouplist.IndexOf(item);
        }

        public void Insert(int index, GroupBy item)
        {
            _grouplist.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _grouplist.RemoveAt(index);
        }

        public GroupBy this[int index]
        {
            get { return _grouplist[index]; }
            set { _grouplist[index] = value; }
        }

        #endregion

        #region ICollection<GroupBys> Members

        public void Clear()
        {
            _grouplist.Clear();
        }

        public bool Contains(GroupBy item)
        {
            return _grouplist.Contains(item);
        }

        public void CopyTo(GroupBy[] array, int arrayIndex)
        {
            _grouplist.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _grouplist.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Explicit implementation, reachable only through an ICollection&lt;GroupBy&gt; reference;
        /// removes the first matching instance, or returns false when none matches.
        /// </summary>
        bool ICollection<GroupBy>.Remove(GroupBy item)
        {
            return _grouplist.Remove(item);
        }

        public IEnumerator<GroupBy> GetEnumerator()
        {
            return _grouplist.GetEnumerator();
        }

        public void Add(GroupBy item)
        {
            _grouplist.Add(item);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _grouplist.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Uses the default dialect and defers to the dialect-taking overload.
        /// </summary>
        public override string ToString()
        {
            ISqlDialect dialect = SqlDialect.Default();
            return ToString(dialect);
        }

        public string ToString(ISqlDialect dialect)
        {
           return "";
        }
    }
}
