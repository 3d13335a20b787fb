/*
 * Maps a named data source with its unique id, provider id, and user, password and device fields.
 * GetQuery reads the whole ellanodatasources_datasources table, and GetDefaultSort lists sources
 * by name. Unlike several records here, the class is not marked Serializable.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.DataSources.Infos
{
    public class DataSource : BaseInfo, IInfo
    {
        public long DataSourceId { get; set; }
        public string DataSourceName { get; set; }
        public string UniqueId { get; set; }
        /// <summary>
        /// Refers to a DataSourceProvider row by its DataSourceProviderId.
        /// </summary>
        public long DataSourceProviderId { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public string UserDeviceId { get; set; }



        public enum Property
        {
            DataSourceId
            ,UniqueId
            ,DataSourceName
            ,DataSourceProviderId
        }

        public string __TableName
        {
            get
            {
                return "ellanodatasources_datasources";
            }
        }
        public override Select GetQuery()
        {
            return new Select("ellanodatasources_datasources");
        }


        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("DataSourceName", SortOrder.Ascending));
            return sortList;
        }
    }
}
