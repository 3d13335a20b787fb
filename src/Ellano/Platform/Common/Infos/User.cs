/*
 * Defines the user account row. It holds identity fields, contact details with confirmation flags,
 * lockout and failed-access state, the password hash and security stamp, and tenant links.
 * GetQuery selects a fixed list of ellanocommon_users columns with no join or filter, and
 * GetDefaultSort orders by first name. The Identity, Password and ParentTenantId properties have
 * no column in that list.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Security.Principal;

namespace Ellano.Platform.Common.Infos
{
    /// <summary>
    /// The user account record. The query reads ellanocommon_users directly with an explicit
    /// column list.
    /// </summary>
    public class User : BaseInfo, IInfo, ICommonBaseInfo
    {
        public enum Property
        {
            /// <summary>
            /// Property includes IsPasswordEncrypt, which has no property here, and Tenantid, spelt
            /// with a lower-case i unlike the other entries.
            /// </summary>
            UserId, UserName, StatusId, ContactNumber, Email, VersionGuid, PasswordHash, LockOutEnabled, ContactNumberConfirmed, EmailConfirmed,
            StaticSession, EllanoId, IsAnonymousUser, LockOutEndDate, IsPasswordEncrypt,Tenantid, PrimaryTenantId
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
        public bool TwoFactorEnabled
        {
            set;
            get;
        }
        /// <summary>
        /// LockOutEndDate is a non-nullable DateTime, so a missing lockout end cannot be stored as
        /// null here.
        /// </summary>
        public DateTime LockOutEndDate
        {
            set;
            get;
        }
        public bool LockOutEnabled
        {
            set;
            get;
        }
        /// <summary>
        /// AccessFailedCount maps the accessfailedcount column; nothing in this class increments or
        /// resets it.
        /// </summary>
        public int AccessFailedCount
        {
            set;
            get;
        }
        public string UserName
        {
            set;
            get;
        }
        public string PasswordHash
        {
            set;
            get;
        }
        public string SecurityStamp
        {
            set;
            get;
        }
        public string EllanoId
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
        public long ParentTenantId
        {
            set;
            get;
        }
        /// <summary>
        /// Identity holds an AppIdentity from Ellano.Security.Principal; no column in the query is
        /// named for it.
        /// </summary>
        public AppIdentity Identity { get; set; }

        public string StaticSession { get; set; }
        /// <summary>
        /// Password is separate from PasswordHash and has no column in GetQuery's list, which
        /// selects only passwordhash.
        /// </summary>
        public string Password
        {
            get;set;
        }

        public bool IsAnonymousUser { set; get; }

        public long PrimaryTenantId { set; get; }

        /// <summary>
        /// __TableName names info_EllanoCommon_Users, while GetQuery reads ellanocommon_users
        /// itself.
        /// </summary>
        public string __TableName => "info_EllanoCommon_Users";

        /// <summary>
        /// The list also carries audit and location columns, such as createddate, lastupdatedby,
        /// latid and lngid, none of which has a property declared in this class.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            // The username column is read twice, the second time aliased as ellanoid. EllanoId
            // therefore always equals UserName for rows loaded through this query.
            string[] columns = {
                "ellanocommon_users.userid",
                "ellanocommon_users.email",
                "ellanocommon_users.emailconfirmed",
                "ellanocommon_users.passwordhash",
                "ellanocommon_users.securitystamp",
                "ellanocommon_users.contactnumber",
                "ellanocommon_users.contactnumberconfirmed",
                "ellanocommon_users.firstname",
                "ellanocommon_users.lastname",
                "ellanocommon_users.twofactorenabled",
                "ellanocommon_users.lockoutenddate",
                "ellanocommon_users.lockoutenabled",
                "ellanocommon_users.accessfailedcount",
                "ellanocommon_users.username",
                "ellanocommon_users.ipaddress",
                "ellanocommon_users.versionguid",
                "ellanocommon_users.createddate",
                "ellanocommon_users.createdby",
                "ellanocommon_users.lastupdateddate",
                "ellanocommon_users.lastupdatedby",
                "ellanocommon_users.latid",
                "ellanocommon_users.lngid",
                "ellanocommon_users.sourceid",
                "ellanocommon_users.sourcevalue",
                "ellanocommon_users.ownerid",
                "ellanocommon_users.remoteid",
                "ellanocommon_users.secdataenabled",
                "ellanocommon_users.statusid",
                "ellanocommon_users.tenantid","ellanocommon_users.username AS ellanoid",
                "ellanocommon_users.staticsession",
                "ellanocommon_users.isanonymoususer",
                "ellanocommon_users.primarytenantid "
            };
            // No Where clause is added, so every user row is returned unless the caller narrows
            // the select.
            return new Ellano.Data.Sql.Select("ellanocommon_users")
                .Columns(columns);
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            // Users are ordered A to Z by first name, as in UserDetails and RegisteredTenantUser.
            sl.Add(new Sort("FirstName", SortOrder.Ascending));
            return sl;
        }
    }
}
