/*
 * Describes a map view of a report. It names the latitude and longitude columns and carries a
 * general template plus header, detail and footer templates. GetQuery returns the whole map view
 * table and GetDefaultSort orders by MapName.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Infos
{
    public class MapView : BaseInfo,IInfo
    {
        #region Get Properties

        public long MapViewId { get; set; }
        public string MapName { get; set; }
        public string DisplayName{get;set;}
        public string LatColumn { get; set; }
        public string LngColumn { get; set; }
        public long ReportId { get; set; }
        public string TemplateText{ get; set;}
	    public string HeaderTemplateText{get;set;}
	    public string DetailTemplateText{get;set;}
	    public string FooterTemplateText{get;set;}
        public int DisplayModeTypeId {get;set;}
        public bool ViewAll {get;set;} 

        #endregion
        /// <summary>
        /// This is the same table GetQuery selects from, so change both literals together.
        /// </summary>
        public string __TableName => "ellanoanalytics_mapview";

        public enum Property
        {
            MapViewId,
            CalenderName,
            MapName,
            MapLatId,
            MapLngId,
            ReportId
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanoanalytics_mapview")
                .AllColumns();
        }

		/// <summary>
		/// Each call returns its own one-entry list on MapName.
		/// </summary>
		public SortList GetDefaultSort() 
        {
			SortList defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("MapName", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
