/*
 * Holds one app setting row. GetQuery selects from ellano_appsettings alone, and GetDefaultSort
 * orders rows by appsettingid, lowest first.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using System.Collections.Generic;
using Ellano.Data.Sorting;
namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Record for a single app setting, read from ellano_appsettings with no joins.
    /// </summary>
    public class AppSetting : BaseInfo, IInfo
    {
        public long AppSettingId { get; set; }
        public long GroupId { get; set; }
        /// <summary>
        /// AppIds holds several app IDs in one property. It stays as set by the caller and is null
        /// on a new instance.
        /// </summary>
        public List<long> AppIds { get; set; }
        public string SettingName { get; set; }
        public long SettingTypeId { get; set; }
        public long InstalledAppId { get; set; }
        public string AppTitle { get; set; }
        public string Description { get; set; }
        public bool IsInstalled { get; set; }
        public long AppProviderTypeId { get; set; }
        public enum Property
        {
            AppSettingId,
            InstalledAppId,
            SettingName
        }
        public string __TableName
        {
            get { return "ellano_appsettings"; }
        }
        public override Select GetQuery()
        {
            return new Select("ellano_appsettings");
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            // Ordering by the appsettingid key gives a stable order even when setting names repeat
            // across installed apps.
            sortQuery.Add(new Sort("appsettingid", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
