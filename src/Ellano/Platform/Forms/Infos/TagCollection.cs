/*
 * Describes a tag collection row: a named collection tied to a tag group. GetQuery selects the
 * whole tag collection table, and GetDefaultSort orders rows by tagcollectionid ascending. The
 * class is Serializable.
 */
using System;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    [Serializable]
    public class TagCollection : BaseInfo, IInfo
    {
        public long TagCollectionId { get; set; }

        public string CollectionName { get; set; }

        public long TagGroupId { get; set; }

        /// <summary>
        /// Holds the tag ids as a single string rather than a list; nothing in this class splits or
        /// parses it.
        /// </summary>
        public string TagIds { get; set; }

        public enum Property
        {
            TagCollectionId
        }

        public string __TableName => "ellanocmn_tagcollection";

        public override Select GetQuery()
        {
            return new Select(TableName.EllanoTagCollection);
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("tagcollectionid", SortOrder.Ascending));
            return sort;
        }
    }
}
