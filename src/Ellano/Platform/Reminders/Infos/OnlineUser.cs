/*
 * Maps a row of ellanocommon_onlineusers, linking a connection and session to a user, their
 * EllanoId and tenant, with a from/to time range and a user type. GetQuery reads that one table
 * with no joins.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;

using Ellano.Platform.Data;
using Info = Ellano.Platform.Reminders.Infos.OnlineUser;
using Entity = Ellano.Platform.Reminders.Entities.OnlineUserEntity;

namespace Ellano.Platform.Reminders.Infos
{
    public class OnlineUser : BaseInfo, IInfo
    {
        public enum Property
        {
            OnlineUserId,
            ConnectionId,
            EllanoId,
            UserId,
            UserTenantId
        }

        public long OnlineUserId { get; set; }
        public string ConnectionId { get; set; }
        public string EllanoId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public long UserTenantId { get; set; }
        public string SessionId { get; set; }
        /// <summary>
        /// FromDate and ToDate are non-nullable, so an unset value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string UserType { get; set; }

        public string __TableName
        {
            get { return "ellanocommon_onlineusers"; }
        }

        public override Select GetQuery()
        {
            // Twelve columns, including tenantid and versionguid, which have no property declared
            // in this class.
            var columns = new string[]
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
                "ellanocommon_onlineusers.usertype"
            };

            return new Select("ellanocommon_onlineusers")
                .Columns(columns);
        }

        /// <summary>
        /// Sorts on onlineuserid with SortOrder.None instead of a direction, unlike the CreatedDate
        /// ascending sort the other infos here use; what None does is decided by the sorting code.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var list = new SortList();
            list.Add(new Sort("onlineuserid", SortOrder.None));
            return list;
        }


    }
}
