/*
 * Reads tenant users from info_ellanocommon_tenantusers with a select that has no filter, and
 * orders them by first name. Account fields, such as email, contact number and their confirmed
 * flags, sit beside profile names and the industry id, tenant and name.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    /// <summary>
    /// A tenant user read from info_ellanocommon_tenantusers, which is named like a view. It
    /// carries the user's industry and short code along with the account fields.
    /// </summary>
    public class RegisteredTenantUser : BaseInfo, IInfo, ICommonBaseInfo
    {

        public enum Property
        {
            /// <summary>
            /// Property covers account columns, including PasswordHash, VersionGuid and
            /// LockOutEnabled, which have no matching property in this class. FirstName, LastName
            /// and the industry fields have no entry.
            /// </summary>
            UserId, UserName, StatusId, ContactNumber, Email, VersionGuid, PasswordHash, LockOutEnabled, ContactNumberConfirmed, EmailConfirmed,
            StaticSession
        }
        public long UserId
        {
            set;
            get;
        }
        public string Email
        {
            set;
            get;
        }
        public bool EmailConfirmed
        {
            set;
            get;
        }
        public string ContactNumber
        {
            set;
            get;
        }
        public bool ContactNumberConfirmed
        {
            set;
            get;
        }
        public string UserName
        {
            set;
            get;
        }
        /// <summary>
        /// Password is a plain string property with no entry in Property. It is separate from the
        /// PasswordHash enum entry.
        /// </summary>
        public string Password
        {
            set;
            get;
        }
        public string FirstName
        {
            set;
            get;
        }
        public string LastName
        {
            set;
            get;
        }
        public string ShortCode
        {
            set;
            get;
        }
        public long IndustryId
        {
            set;
            get;
        }
        public long IndustryTenantId
        {
            set;
            get;
        }
        public string IndustryName
        {
            set;
            get;
        }
        public string StaticSession
        {
            set;
            get;
        }

        public string __TableName => "info_ellanocommon_tenantusers";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("info_ellanocommon_tenantusers");
        }

        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            // Users are ordered A to Z by first name, as in User and Signup.
            sl.Add(new Sort("FirstName", SortOrder.Ascending));
            return sl;
        }
    }
}
