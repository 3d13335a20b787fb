/*
 * Links a user, by EllanoId, to a tenant in ellanocommon_usertenants, with a default flag and a
 * SecDataEnabled flag. It also carries ticket counts and an AutoLogin flag. The query reads the
 * whole table ordered by TenantId.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Infos
{
    [Serializable]
    public class UserTenant : BaseInfo,IInfo,ICommonInfo,ICommonBaseInfo
    {
        public enum Property
        {
            /// <summary>
            /// The tenantid entry is lower-case and has no property declared in this class.
            /// IsDefault is the only boolean with an entry.
            /// </summary>
            UserTenantId, tenantid, StatusId,IsDefault ,EllanoId
        }
        public long UserTenantId
        {
            get;
            set;
        }
        public string EllanoId
        {
            get;
            set;
        }
        public bool IsDefault{
            get;
            set;
        }
        public  bool SecDataEnabled
        {
            set;
            get;
        }
        public long TotalTickets
		{
			get;
			set;
		}
		public long  PendingTickets
		{
			get;
			set;
		}
		public long TotalAnswered
		{
			get;
			set;
		}
		public bool AutoLogin
		{
			get;
			set;
		}

        public string __TableName => "ellanocommon_usertenants";
        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_usertenants");
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("TenantId", SortOrder.Ascending));
            return sl;
        }
    }
}
