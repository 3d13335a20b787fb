/*
 * Maps a setting option with a string value, tied to a data source provider, a service provider
 * and a unique id. __TableName names ellanodatasources_sourcesettingoption, and GetDefaultSort
 * orders options by setting name.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.DataSources.Infos
{
    public class SourceSettingOption : BaseInfo, IInfo
    {
        public long SourceSettingOptionId { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// Value is a string, whereas DataSourceSetting stores SettingValue as a long.
        /// </summary>
        public string Value { get; set; }
        public long DataSourceProviderId { get; set; }
        public string UniqueId { get; set; }
        public long ServiceProviderId { get; set; }



        public enum Property
        {
            SourceSettingOptionId
            ,UniqueId
            ,SettingName
            ,DataSourceProviderId
            , Value
        }

        public string __TableName
        {
            get
            {
                return "ellanodatasources_sourcesettingoption";
            }
        }
        public override Select GetQuery()
        {
            return null;
        }


        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("settingname", SortOrder.Ascending));
            return sortList;
        }
    }
}
