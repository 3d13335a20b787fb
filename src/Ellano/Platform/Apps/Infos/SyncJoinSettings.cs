/*
 * Maps EllanoSync_JoinSettings rows. Each row ties a SyncSettingId to a join doc type and
 * property, a sync doc type and property, a from doc type and a JoinTypeId. The rows are listed by
 * JoinSettingId, ascending.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Join settings for the sync wizard, read directly from EllanoSync_JoinSettings.
    /// </summary>
    public class SyncJoinSettings : BaseInfo, IInfo
    {
        public enum Property
        {
            JoinSettingId,
            SyncSettingId,
            JoinTypeId,
            AppId,
            FromDocTypeId
        }


        #region properties
        public Int64 JoinSettingId { get; set; }
        public Int64 SyncSettingId { get; set; }
        public int JoinTypeId { get; set; }
        public Int64 JoinDocTypeId { get; set; }
        public Int64 JoinDocPropertyId { get; set; }
        public Int64 SyncDocTypeId { get; set; }
        public Int64 SyncDocPropertyId { get; set; }
        public Int64 FromDocTypeId { get; set; }

        public string __TableName => "EllanoSync_JoinSettings";


        public override Select GetQuery()
        {
            // A bare select on the table, with no column list, joins or filter.
            return new Select("EllanoSync_JoinSettings");
        }

        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // The sort name comes from the enum through ToString, which gives "JoinSettingId".
            // Renaming that enum member therefore changes the sort column string too.
            result.Add(new Sort(Property.JoinSettingId.ToString(), SortOrder.Asc));
            return result;
        }

        #endregion
    }
}
