/*
 * Maps a setting with a key, a name and a value in ellanocommon_settings, tagged with a branch id.
 * Besides the interfaces most infos here share, it implements ICommonInfo, as TenantSetting,
 * UserDevice and UserTenant also do. The query reads all rows and orders them by setting id.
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
    public class Setting : BaseInfo, IInfo, ICommonInfo, ICommonBaseInfo
    {
        
        public enum Property
        {
            SettingId, SettingKey, SettingName, SettingValue, 
            BranchId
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
        public string SettingKey
        {
            set;
            get;
        }
        public long BranchId
        {
            set;
            get;
        }

        public string __TableName => "ellanocommon_settings";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_settings");
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            // Rows are ordered by ascending settingid, lowest id first.
            sl.Add(new Sort("settingid", SortOrder.Ascending));
            return sl;
        }
    }
}
