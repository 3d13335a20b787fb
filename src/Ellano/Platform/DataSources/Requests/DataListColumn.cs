/*
 * A request that describes one column of a data list: the property and document type it comes
 * from, its name and alias, data type, primary-key flag and filter control type.
 */
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
namespace Ellano.Platform.DataSources.Requests
{
    public class DataListColumn : BaseRequest
    {
        public long DataListColumnId { get; set; }
        public long DataListId { get; set; }
        public long DocPropertyId { get; set; }
        public long DocTypeId { get; set; }
        /// <summary>
        /// AliasName is kept beside ColumnName, so a column can be shown under a different name.
        /// </summary>
        public string ColumnName { get; set; }
        public string AliasName { get; set; }
        public string RemoteId { get; set; }
        public int DataTypeId { get; set; }
        public bool IsPrimaryKey { get; set; }
        public int StaticFilterControlTypeId { get; set; }
        public long InstalledAppId { get; set; }
    }
}
