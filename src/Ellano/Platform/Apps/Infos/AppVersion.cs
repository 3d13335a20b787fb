/*
 * Describes one version of an app, with file paths, upgrade flags and links to a document, widget,
 * portlet or report. GetQuery reads ellanoapps_versions under the alias v and left-joins
 * ellanoapps_versiongroups as vg to add the group name. GetDefaultSort orders rows by versionid,
 * lowest first. AppVersionGroup describes the joined group rows.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
namespace Ellano.Platform.Apps.Infos
{
    public class AppVersion : BaseInfo, IInfo
    {
        public long VersionId { get; set; }
        public string VersionNo { get; set; }
        public long AppId { get; set; }
        public string Description { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// QueryName has no column in GetQuery, so it only holds a value when set by the caller.
        /// The select also reads stageid, createddate, versionguid and ishistory, none of which have a
        /// property here.
        /// </summary>
        public string QueryName { get; set; }
        public string QueryString { get; set; }
        public bool IsUpgrade { get; set; }
        public bool ForceUpdate { get; set; }
        public bool IsNew { get; set; }
        public long DocumentId { get; set; }
        public long VersionGroupId { get; set; }
        /// <summary>
        /// GroupName comes from the joined vg table. It is null when the version has no
        /// versiongroupid or its group row is missing.
        /// </summary>
        public string GroupName { get; set; }
        public string ProviderType { get; set; }
        public string AppUniqueId { get; set; }
        public string VersionFilePath { get; set; }
        public long WidgetId { get; set; }
        public long PortletId { get; set; }
        public string PortletName { get; set; }
        public long ReportId { get; set; }
        public enum Property
        {
            VersionId,
            VersionNo,
            AppUniqueId,
            Description,
            AppId,
            IsUpgrade,
            DocumentId,
            CreatedDate,
            IsNew,
            ForceUpdate,
            ProviderType,
            WidgetId,
            PortletId,
            PortletName,
            ReportId,
            IsHistory
        }
        public string __TableName
        {
            get { return "ellanoapps_versions"; }
        }
        public override Select GetQuery()
        {
            // The columns use the v and vg aliases set in the from and join clauses, so renaming
            // an alias there means renaming every entry here.
            string[] columns =
            {
                "v.versionid" ,
                "v.versionno" ,
                "v.appid" ,
                "v.description" ,
                "v.filepath" ,
                "v.isupgrade" ,
                "v.documentid" ,
                "v.versiongroupid" ,
                "v.versionguid" ,
                "vg.groupname" ,
                "v.appuniqueid" ,
                "v.versionfilepath" ,
                "v.forceupdate" ,
                "v.isnew" ,
                "v.widgetid" ,
                "v.providertype" ,
                "v.portletid" ,
                "v.portletname" ,
                "v.reportid" ,
                "v.createddate", "v.querystring", "v.stageid", "v.ishistory"
            };
            // The left outer join keeps versions whose versiongroupid matches no group row; an
            // inner join would drop them.
            return new Select("ellanoapps_versions v").Columns(columns).LeftOuterJoin("ellanoapps_versiongroups vg", Exp.EqColumns("v.versiongroupid", "vg.versiongroupid"));
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("versionid", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
