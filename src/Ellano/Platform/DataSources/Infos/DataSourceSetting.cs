/*
 * Maps a named setting that belongs to a data source provider. It is read whole from
 * ellanodatasources_settings and sorted by setting name.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.DataSources.Infos
{
    public class DataSourceSetting : BaseInfo, IInfo
    {
        public long SettingId { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// SettingValue is a long, so only whole numbers fit. SourceSettingOption holds its Value
        /// as a string instead.
        /// </summary>
        public long SettingValue { get; set; }
        public long DataSourceProviderId { get; set; }

        public enum Property
        {
            SettingId
            ,SettingName
            , SettingValue
            ,DataSourceProviderId
        }

        public string __TableName
        {
            get
            {
                return "ellanodatasources_settings";
            }
        }

        public override Select GetQuery()
        {
            return new Select("ellanodatasources_settings");
        }


        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("SettingName", SortOrder.Ascending));
            return sortList;
        }
    }
}
