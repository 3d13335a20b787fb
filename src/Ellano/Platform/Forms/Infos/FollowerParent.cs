/*
 * Describes one row of ellanocmn_followerparents, which links a UserId to a ParentId with a
 * ContactName. All four properties carry YoyoDbColumn, and FollowerParentId is the primary key and
 * identity. GetQuery reads the table with no join, __TableName names it, and GetDefaultSort orders
 * by FollowerParentId descending.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using Ellano.Platform.Data;
    using Ellano.Data;
    using Ellano.Data.Sql;
    using Ellano.Data.Sorting;

    #region FollowerParent

    /// <summary>
    /// Description of the Class FollowerParent
    /// 
    /// </summary>
    [Serializable]
    public class FollowerParent : BaseInfo, IInfo
    {

        #region Constructor
        public FollowerParent() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For FollowerParentId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long FollowerParentId
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For UserId
        /// </summary>
        [YoyoDbColumn]
        public long UserId
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For ContactName
        /// </summary>
        [YoyoDbColumn]
        public string ContactName
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ParentId
        /// </summary>
        [YoyoDbColumn]
        public long ParentId
        {
            // A plain long with no join in GetQuery, so no row it might name is looked up here.
            get;
            set;
        }
        #endregion

        #region Public Methods
        public string __TableName
        {
            get
            {
                return "ellanocmn_followerparents";
            }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // No column list, join or filter is added.
            return new Select("ellanocmn_followerparents");
        }


        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Highest id first, for example 9 before 4.
            sorts.Add(new Sort("FollowerParentId", Ellano.Data.Enums.SortOrder.Desc));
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
            /// <summary>
            /// Lists only UserId and ParentId, not the key or ContactName.
            /// </summary>
            UserId,
            ParentId,
        }
        #endregion
    }
    #endregion


}
