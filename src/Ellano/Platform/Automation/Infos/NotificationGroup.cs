/*
 * Names a notification group by id and carries an Index value. It is mapped to the
 * notificationgroups table, which GetQuery selects from and GetDefaultSort orders by id.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Platform.Automation.Requests;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Core;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;

namespace Ellano.Platform.Automation.Infos
{
    public class NotificationGroup : BaseInfo, IInfo
    {
        #region Properties

        public long NotificationGroupId { get; set; }
	
        public string NotificationGroupName { get; set; }

        public int Index { get; set; }
       
        #endregion

        #region IInfo

        public string __TableName
        {
            get { return "ellanoautomation_notificationgroups"; }
        }
        /// <summary>
        /// Numbering starts at 1, so NotificationgroupId is 1 and NotificationGroupName is 2. A
        /// default Property value of 0 matches no member.
        /// </summary>
        public enum Property
        {
            NotificationgroupId=1,
            NotificationGroupName,
        }
        public override Select GetQuery()
        {
            return new Select(__TableName);
        }
        public SortList GetDefaultSort()
        {
            var sorts = new SortList();
            sorts.Add(new Sort("notificationgroupid", SortOrder.Asc));
            return sorts;
        }
        #endregion
    }
}
