/*
 * Describes the user read model over ellanocmn_users with a long UserId. It carries contact
 * fields, names, tenant and partition ids, date format, photo, theme and display settings, a date
 * range, a default filter column and an AppIdentity. GetQuery selects the table by name with no
 * listed columns, so which properties are filled depends on the columns the Select returns by
 * default and on how the rows are bound. GetDefaultSort orders by userid ascending.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Security.Principal;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Entities;
using static Ellano.Platform.Membership.Infos.User;
using static Ellano.Platform.Membership.Entities.UserEntity;
using static Ellano.Platform.Membership.Entities.InternalRoleEntity;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;


namespace Ellano.Platform.Membership.Infos
{
    public class User : BaseInfo, IInfo
    {
        public long UserId { get; set; }
        public string Cin { get; set; }
        public string UserName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string EllanoId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long ParentTenantId { get; set; }
        /// <summary>
        /// Identity holds an AppIdentity object, not a column value, so a plain table select cannot
        /// supply it directly.
        /// </summary>
        public AppIdentity Identity { get; set; }
        public long DefaultPartitionId { get; set; }
        public string DateFormatName { get; set; }
        public string PhotoUrl { get; set; }
        public bool IsRestrictedUser { get; set; }
        public long ThemeId { get; set; }
        public long DisplayModeId { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int DefaultFilterColumn { get; set; }
        public bool LoginEnabled { get; set; }
        /// <summary>
        /// The Property enum names query fields, including password and lockout fields that this
        /// class does not expose as properties.
        /// </summary>
        public enum Property { UserId, UserName, StatusId, ContactNumber, EllanoId, Email, VersionGuid, PasswordHash, LockOutEnabled, ContactNumberConfirmed, EmailConfirmed, PhoneNumber, EmailAddress }
        public string __TableName => "ellanocmn_users";
        /// <summary>
        /// This uses the lowercase __TableName from the line above, the same name as the UserEntity
        /// table.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select(__TableName);
        }

        /// <summary>
        /// A fresh SortList is returned on each call, so changes a caller makes do not carry over.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort("userid", SortOrder.Ascending));
            return list;
        }


    }
}
