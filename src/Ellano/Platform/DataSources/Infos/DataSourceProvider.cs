/*
 * Maps a data source provider with its name, type and unique id, plus a link to a plugin source
 * provider. GetQuery reads the whole ellanodatasources_datasourceproviders table, listed by
 * provider name ascending.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.DataSources.Infos
{
    public class DataSourceProvider : BaseInfo, IInfo
    {
        public long DataSourceProviderId { get; set; }
        public string DataSourceProviderName { get; set; }
        /// <summary>
        /// ProviderTypeId is held as a string, unlike the numeric ids beside it, so it is compared
        /// as text.
        /// </summary>
        public string ProviderTypeId { get; set; }
        public string UniqueId { get; set; }
        public long PluginSourceProviderId { get; set; }


        public enum Property
        {
            DataSourceProviderId
            , UniqueId
            , DataSourceProviderName
        }

        public string __TableName
        {
            get
            {
                return "ellanodatasources_datasourceproviders";
            }
        }
        public override Select GetQuery()
        {
            return new Select("ellanodatasources_datasourceproviders");
        }


        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("datasourceprovidername", SortOrder.Ascending));
            return sortList;
        }
    }
}
