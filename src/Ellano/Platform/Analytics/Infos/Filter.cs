/*
 * Maps a saved report filter for the data layer: GetQuery reads each row of
 * ellanoanalytics_filters into these properties, and GetDefaultSort orders the loaded filters by
 * their stored index. The query also links a filter to a stage through refguid and adds that
 * stage's id, or 0 when no stage matches.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using System.Collections.Generic;
    using Ellano.Data.Enums;
    using Ellano.Data.Expressions;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;

    /// <summary>
    /// Saved filter with its role lists, stage link and options; FilterOptions is not loaded by
    /// this query.
    /// </summary>
    public class Filter : BaseInfo,IInfo
    {
        #region Get Properties

        public long FilterId { get; set; }
        public string FilterName { get; set; }
        public string IconUrl { get; set; }
        public int DefaultIndex { get; set; }
        public string ShortCode { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// RefGuid is the key GetQuery matches against ellano_stages.versionguid, so its value
        /// decides which stage, if any, a filter is linked to.
        /// </summary>
        public string RefGuid { get; set; }
        public bool SystemGenerated { get; set; }
        public string IncludedRoles { get; set; }
        public string ExcludedRoles { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public string AppliedForGuid { get; set; }
        public int SortTypeId { get; set; }
        /// <summary>
        /// ViewStage, ChangeStage and ColorCode have no column in GetQuery and keep their defaults
        /// after a load.
        /// </summary>
        public bool ViewStage { get; set; }
        public bool ChangeStage { get; set; }
        public string ColorCode { get; set; }
        public List<FilterOption> FilterOptions { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// InstalledAppId is named in Property but is not selected by GetQuery, so a loaded filter
        /// keeps its default of 0.
        /// </summary>
        public long InstalledAppId {get;set;}
        public long ReportId {get;set;}
        public long RefId {get;set;}
        public bool IsStage {get;set;}
        /// <summary>
        /// Name of the role this base filter is the default for (read by the app import).
        /// </summary>
        public string DefaultFilteronUser { get; set; }
        #endregion
        
        public string __TableName => "ellanoanalytics_filters";
        
        public enum Property
        {
			FilterId,
			FilterName,
			IconUrl,
			RefGuid,
			/// <summary>
			/// DisplayIndex and VersionGuid have no property of that name; the stored column read
			/// into order is defaultindex.
			/// </summary>
			DisplayIndex,
			AppliedForGuid,
			SystemGenerated,
            InstalledAppId,
            VersionGuid,
            ViewAll,
            ReportId,
            IsStage,
			BaseFilter
        }
        
        /// <summary>
        /// A filter comes back once for each stage whose versionguid equals its refguid, so two
        /// such stages give two rows for the same filter.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Several of these columns, such as tenantid, statusid and the created and updated
            // audit fields, have no property declared on this class.
            string[] columns = new[] {
                "f.filterid",
                "f.filtername",
                "f.iconurl",
                "f.shortcode",
                "f.defaultindex",
                "f.refguid",
                "f.systemgenerated",
                "f.versionguid",
                "f.includedroles",
                "f.excludedroles",
                "f.tenantid",
                "f.appliedforguid",
                "f.sorttypeid",
                "f.statusid",
                "f.createddate",
                "f.createdby",
                "f.lastupdateddate",
                "f.lastupdatedby",
                "f.latid",
                "f.lngid",
                "f.sourceid",
                "f.ownerid",
                "f.remoteid",
                "f.ipaddress",
                "f.description",
                "f.viewall",
                "f.changeall",
                "f.reportid",
                "f.isdefault",
                "f.deviceid",
                "f.refid",
                "f.isstage",
                "f.defaultfilteronuser",
                "coalesce (s.stageid,0)",
            };
            // The left join on versionguid keeps filters that are not linked to any stage.
            return new Ellano.Data.Sql.Select("ellanoanalytics_filters f")
                .LeftOuterJoin("ellano_stages s",Exp.EqColumns("s.versionguid","f.refguid"))
                .Columns(columns);
        }

		public SortList GetDefaultSort() 
        {
			SortList defaultSortInfo = new SortList();
			// The mixed-case key DefaultIndex depends on the sort layer matching the defaultindex
			// column without regard to case, and SortOrder.None leaves the direction to that
			// layer.
			defaultSortInfo.Add(new Sort("DefaultIndex", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
