/*
 * Plain property bag for one data list column: its name, alias, id, data type and related ids. It
 * has no base type, table or query.
 */
namespace Ellano.Platform.Analytics.Infos
{
    public class DataListColumn
    {
        public string ColumnName {get;set;}
        public string AliasName {get;set;}
        public long ColumnId {get;set;}
        public int DataTypeId {get;set;}
        public string term {get;set;}
        public string authToken {get;set;}
        public int StaticFilterControlTypeId{get;set;}
        public long InstalledAppId { get; set; }
    }
}
