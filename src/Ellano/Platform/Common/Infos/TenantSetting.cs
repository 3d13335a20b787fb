/*
 * Maps a named setting per tenant in ellanocommon_tenantsettings, with a reference GUID. It reads
 * the whole table and orders by SettingId.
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
    public class TenantSetting : BaseInfo, IInfo, ICommonInfo, ICommonBaseInfo
    {
        public enum Property
        {
            SettingId, SettingName, SettingValue, RefGuid,
            /// <summary>
            /// TenantId is listed in Property but not declared in this class.
            /// </summary>
            TenantId
        }
        public long SettingId
        {
            set;
            get;
        }
        public string SettingName
        {
            set;
            get;
        }
        public string SettingValue
        {
            set;
            get;
        }
		/// <summary>
		/// RefGuid is a System.Guid value type, not a string as in SupportTenants and UserDevice,
		/// so it cannot be null.
		/// </summary>
		public System.Guid RefGuid
		{
		    get;
		    set;
		}

        public string __TableName => "ellanocommon_tenantsettings";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_tenantsettings");
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("SettingId", SortOrder.Ascending));
            return sl;
        }
    }
}
