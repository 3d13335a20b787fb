/*
 * Maps rows of ellanocmn_tagparents, each pairing a TagId with a nullable ParentId. GetQuery reads
 * them with a plain Select over that table, and GetDefaultSort orders them by tagparentid
 * ascending.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class TagParent : BaseInfo, IInfo
    {

        #region Properties
        public long Id { get; set; }

        public long TagParentId { get; set; }

        public long TagId { get; set; }

        /// <summary>
        /// ParentId is the only nullable number in this class, so a tag with no parent can be
        /// stored as null rather than as zero.
        /// </summary>
        public long? ParentId { get; set; }

        public long InvoiceId { get; set; }

        #endregion

        #region IInfo Implementation

        public enum Property
        {
            TagParentId,
            TagId,
            ParentId
        }

        public string __TableName
        {
            get
            {
                return "ellanocmn_tagparents";
            }
        }

        public override Select GetQuery()
        {
            return new Select("ellanocmn_tagparents");
        }

        #endregion

        #region Sorting

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("tagparentid", SortOrder.Asc));
            return sortList;
        }
        #endregion

    }
}
