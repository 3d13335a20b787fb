/*
 * Describes a follower manager link, read from ellanocmn_followermanagers under the alias fm and
 * joined to ellanocmn_users under the alias u. The inner join on fm.managerid = u.userid drops any
 * link whose manager has no user row, and it brings back that user's username. Only
 * FollowerManagerId and UserId carry YoyoDbColumn; the other properties are plain values.
 * GetDefaultSort puts the highest followermanagerid first.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using Ellano.Platform.Data;
    using Ellano.Data;
    using Ellano.Data.Sql;
    using Ellano.Data.Sorting;
    using Ellano.Data.Expressions;
    #region FollowerManager

    /// <summary>
    /// Description of the Class FollowerManager
    /// 
    /// </summary>
    [Serializable]
    public class FollowerManager : BaseInfo, IInfo
    {

        #region Constructor
        public FollowerManager() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For FollowerManagerId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long FollowerManagerId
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
            // Not joined to ellanocmn_users; the join uses ManagerId only.
            get;
            set;
        }

        /// <summary>
        /// GetQuery selects fm.contactid but no contact name column.
        /// </summary>
        public string ContactName
        {
            get;
            set;
        }

        public bool IsSystemGenerated
        {
            get;
            set;
        }


        public bool IsManager
        {
            get;
            set;
        }

        /// <summary>
        /// Join key to ellanocmn_users.userid in GetQuery. The username selected through that join
        /// is the manager's.
        /// </summary>
        public long ManagerId
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// No column in GetQuery's list supplies a photo url.
        /// </summary>
        public string PhotoUrl
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        public string __TableName
        {
            get
            {
                return "vw_ellanocmn_followermanagersinfo";
            }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Every column is qualified by fm or u. Both tables have a userid column, so an
            // unqualified userid would be ambiguous once the join is made.
            string[] columns = {
                "fm.followermanagerid", "fm.userid",
                "fm.managerid",
                "fm.issystemgenerated",
                "fm.ismanager",
                "fm.versionguid",
                "fm.createddate",
                "fm.createdby",
                "fm.lastupdateddate",
                "fm.lastupdatedby",
                "fm.latid",
                "fm.lngid",
                "fm.statusid",
                "fm.sourceid",
                "fm.ownerid",
                "fm.remoteid",
                "fm.tenantid",
                "fm.ipaddress",
                "fm.deviceid",
                "fm.contactid",
                "u.username"
            };

            // The alias is part of the table string, so the column list and the join condition
            // refer to fm and u rather than to the full table names.
            var select = new Select("ellanocmn_followermanagers fm")
                .Columns(columns)
                .InnerJoin("ellanocmn_users u ", Exp.EqColumns("fm.managerid", " u.userid"));

            return select;
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Highest followermanagerid first, for example 15 before 14.
            sorts.Add(new Sort("followermanagerid", Ellano.Data.Enums.SortOrder.Desc));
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
            FollowerManagerId,
            UserId,
            IsManager,
            ManagerId,
        }
        #endregion
    }
    #endregion


}
