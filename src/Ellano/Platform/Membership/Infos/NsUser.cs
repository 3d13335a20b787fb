/*
 * Describes a read model over ellanocmn_users with a string UserId. Its query selects the table
 * with no listed columns, and its default order is by userid ascending.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Entities;
using static Ellano.Platform.Membership.Infos.NsUser;
using Ellano.Data.Sql;
using static Ellano.Platform.Membership.Entities.NsUserEntity;
using static Ellano.Platform.Membership.Entities.UserEntity;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Membership.Infos
{
    public class NsUser : NBaseInfo, IInfo
    {
        public string UserId { get; set; }
        public string Cin { get; set; }
        public string UserName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public long DefaultTenantId { get; set; }
        public string EllanoId { get; set; }
        public long RefId { get; set; }
        public string TenantName { get; set; }
        /// <summary>
        /// The Property enum gives query field names. It is separate from the properties declared
        /// above.
        /// </summary>
        public enum Property { UserId, UserName, ContactNumber, EllanoId, PhoneNumber, EmailAddress, RefId }
        /// <summary>
        /// This name is lowercase, while the entity writes it as "EllanoCmn_Users".
        /// </summary>
        public override string __TableName => "ellanocmn_users";
        /// <summary>
        /// The Select is given only the table name, so any column list is left to Select's
        /// defaults.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select(__TableName);
        }

        /// <summary>
        /// A new list is built on each call, so callers may change it freely.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort("userid", SortOrder.Ascending));
            return list;
        }
    }
}
