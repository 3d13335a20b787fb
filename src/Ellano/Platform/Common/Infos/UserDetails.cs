/*
 * Gives a reduced view of a user account: it reads the same ellanocommon_users table as User, but
 * only its profile, contact, lockout and tenant columns. GetQuery lists its columns explicitly and
 * leaves out passwordhash, securitystamp, twofactorenabled, contactnumberconfirmed, staticsession
 * and isanonymoususer, so none of those can be read through it. Rows sort by first name.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    public class UserDetails : BaseInfo, IInfo, ICommonBaseInfo
    {
        public enum Property
        {
          /// <summary>
          /// Property names TenantId and StatusId, which are not declared as properties in this
          /// class. FirstName, LastName and the lockout fields have no entry.
          /// </summary>
          UserId, UserName, StatusId, ContactNumber, Email, 
          EllanoId, TenantId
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
        public string ContactNumber
        {
            set;
            get;
        }           
        public string UserName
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
        /// <summary>
        /// ParentTenantId has no column in GetQuery's list, while PrimaryTenantId is read from
        /// primarytenantid.
        /// </summary>
        public long ParentTenantId
        {
            set;
            get;
        }
        public long PrimaryTenantId
        {
            set;
            get;
        }
        /// <summary>
        /// LockOutEndDate is a non-nullable DateTime, the same type as User's property of that
        /// name.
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
        public bool EmailConfirmed
        {
            set;
            get;
        }
        public int AccessFailedCount
        {
            set;
            get;
        }

        public string __TableName => "";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // As in User, EllanoId is the username column read again under the alias ellanoid.
            string[] columns = { "ellanocommon_users.userid", "ellanocommon_users.email", "ellanocommon_users.contactnumber", "ellanocommon_users.firstname", "ellanocommon_users.lastname", 
                    "ellanocommon_users.lockoutenddate", "ellanocommon_users.lockoutenabled", "ellanocommon_users.accessfailedcount",  "ellanocommon_users.username", "ellanocommon_users.createddate", "ellanocommon_users.createdby", "ellanocommon_users.lastupdateddate", "ellanocommon_users.lastupdatedby", "ellanocommon_users.latid", "ellanocommon_users.lngid", "ellanocommon_users.sourceid", "ellanocommon_users.sourcevalue", "ellanocommon_users.ownerid", "ellanocommon_users.remoteid", "ellanocommon_users.secdataenabled", "ellanocommon_users.statusid", "ellanocommon_users.emailconfirmed", "ellanocommon_users.tenantid","ellanocommon_users.username AS ellanoid","ellanocommon_users.primarytenantid " };
            // The select has no join or filter, so all users come back unless the caller adds
            // conditions.
            return new Ellano.Data.Sql.Select("ellanocommon_users")
                .Columns(columns);
        }
        public SortList GetDefaultSort(){
            var sl=new SortList();
            // Users are sorted A to Z by first name, like User.
            sl.Add(new Sort("FirstName", SortOrder.Ascending));
            return sl;
        }
    }
}
