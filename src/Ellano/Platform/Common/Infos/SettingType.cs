/*
 * Lists setting types from ellanocommon_settingtypes, each with a name and an Index, selecting
 * every column. Domainsettings joins this table on settingtypeid and sorts by its index column,
 * while this class sorts by settingtypeid.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    public class SettingType:BaseInfo,IInfo
    {
        public enum Property
        {
            SettingTypeId,
            SettingTypeName,
            Index,
            StatusId,
        }

        public long SettingTypeId
        {
            set;
            get;
        }
        public string SettingTypeName
        {
            set;
            get;
        }
        /// <summary>
        /// Index is an int, and Domainsettings orders its rows by it, so index 1 comes before index
        /// 2.
        /// </summary>
        public int Index
        {
            set;
            get;
        }
        public string __TableName => "ellanocommon_settingtypes";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_settingtypes").AllColumns();
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("settingtypeid", SortOrder.Ascending));
            return sl;
        }
    }
}
