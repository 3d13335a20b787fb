/*
 * Describes one row of ellanocmn_followers. Besides the primary key FollowerId, only UserId and
 * ContactName carry YoyoDbColumn; the properties from FollowGuid down to RefId are plain values.
 * GetQuery reads the table with no column list or join, __TableName names that same table, and
 * GetDefaultSort puts the highest followerid first.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using Ellano.Platform.Data;
    using Ellano.Data;
    using Ellano.Data.Sql;
    using Ellano.Data.Sorting;

    #region Follower

    /// <summary>
    /// Description of the Class Follower
    /// 
    /// </summary>
    [Serializable]
    public class Follower : BaseInfo, IInfo
    {

        #region Constructor
        public Follower() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For FollowerId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long FollowerId
        {
            get;
            set;
        }


        /// <summary>
        /// Carries no YoyoDbColumn attribute, though the Property enum lists FollowGuid.
        /// </summary>
        public string FollowGuid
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

        public string FollowerPhotoUrl
        {
            get;
            set;
        }
        public string RefGuid { get; set; }


        public string PhoneNumber { get; set; }

        public bool IsSystemGenerated { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>
        /// A separate value from the key FollowerId; the Property enum lists both.
        /// </summary>
        public long FollowId { get; set; }
        public string AliasName { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsManager { get; set; }

        /// <summary>
        /// Held as one string, not a list, and nothing here defines how several ids are written
        /// inside it.
        /// </summary>
        public string ContactIds { get; set; }

        public long RefId { get; set; }
        #endregion

        #region Public Methods

        public string __TableName
        {
            get
            {
                return "ellanocmn_followers";
            }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // No columns, joins or filters are added, so choosing which followers to read is left
            // to the caller.
            return new Select("ellanocmn_followers");
        }
 

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Highest followerid first, for example 30 before 29.
            sorts.Add(new Sort("followerid", Ellano.Data.Enums.SortOrder.Desc));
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
            FollowerId,
            FollowId,
            UserId,
            IsSystemGenerated,
            FollowGuid,
            StatusId,
            IsManager,
        }
        #endregion
    }
    #endregion


}
