/*
 * Holds a registration from ellanocommon_signups: first and last name, email, contact number,
 * password hash, and whether the email and the contact number are confirmed. The query returns
 * every row and sorts by first name.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    public class Signup : BaseInfo,IInfo,ICommonBaseInfo
    {
        /// <summary>
        /// Property lists SignupId, the names, StatusId, ContactNumber, Email and VersionGuid.
        /// PasswordHash and the two confirmed flags have no entry, and StatusId and VersionGuid
        /// have no property declared in this class.
        /// </summary>
        public enum Property
        {
            SignupId,
            FirstName,
            LastName,
            StatusId,
            ContactNumber,
            Email,
            VersionGuid
        }
        public long SignupId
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
        public string PasswordHash
        {
            set;
            get;
        }
        public bool EmailConfirmed
        {
            set;
            get;
        }
        public bool  ContactNumberConfirmed{
            set;
            get;
        }

        public string __TableName => "ellanocommon_signups";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_signups");
        }

        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("FirstName", SortOrder.Ascending));
            return sl;
        }
    }
}
