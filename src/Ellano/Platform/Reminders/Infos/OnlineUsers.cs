/*
 * Describes the ellanocommon_onlineusers table for reads: GetQuery builds the select with its
 * column list, and GetDefaultSort orders the results by onlineuserid from the highest value down.
 * Each row ties a connection and a session to a user, a tenant, a user type and a time range.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Reminders.Infos
{
    public class OnlineUsers : BaseInfo, IInfo
    {
        #region Properties

        /// <summary>
        /// Only five of the ten properties have an entry here, numbered 0 to 4 in the order they
        /// are declared.
        /// </summary>
        public enum Property
        {
            OnlineUserId = 0,
            ConnectionId = 1,
            EllanoId = 2,
            UserId = 3,
            UserTenantId = 4,
        }

        public long OnlineUserId { get; set; }
        public string ConnectionId { get; set; }
        public string EllanoId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public long UserTenantId { get; set; }
        public string SessionId { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string UserType { get; set; }
        #endregion

        #region IInfo

        public string __TableName => "ellanocommon_onlineusers";

        public override Select GetQuery()
        {
            var select = new Select("ellanocommon_onlineusers");

            // Each column is qualified with the table name; tenantid and versionguid are selected
            // even though this class declares no property for them.
            var columns = new[]
            {
                "ellanocommon_onlineusers.onlineuserid",
                "ellanocommon_onlineusers.connectionid",
                "ellanocommon_onlineusers.ellanoid",
                "ellanocommon_onlineusers.userid",
                "ellanocommon_onlineusers.username",
                "ellanocommon_onlineusers.usertenantid",
                "ellanocommon_onlineusers.sessionid",
                "ellanocommon_onlineusers.tenantid",
                "ellanocommon_onlineusers.versionguid",
                "ellanocommon_onlineusers.fromdate",
                "ellanocommon_onlineusers.todate",
                "ellanocommon_onlineusers.usertype",
                
            };

            // The column list is passed to Columns, and its result is returned as the finished
            // query.
            return select.Columns(columns);
        }

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            // Descending order puts the row with the largest onlineuserid first.
            sortList.Add(new Sort("onlineuserid", SortOrder.Descending));
            return sortList;
        }
        #endregion
    }
    
}
