/*
 * Describes an app's link to a document type. GetQuery reads ellano_appdoctypes, joins
 * ellanoforms_doctypes for the type name and joins ellano_installedapps for the sync flag.
 * GetDefaultSort orders rows by Index, lowest first. __TableName names a view rather than the base
 * table that GetQuery reads. Both methods build new objects on each call and share no state.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using System.Collections.Generic;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
namespace Ellano.Platform.Apps.Infos
{
    public class AppDoctype : BaseInfo, IInfo
    {
        public long AppDocTypeId { get; set; }
        public long InstalledAppId { get; set; }
        public long DocTypeId { get; set; }        
        public int Index { get; set; }
        public string DocTypeName { get; set; }        
        public bool IsDefault { get; set; }
        /// <summary>
        /// GetQuery selects no parent doctype column, so ParentDocTypeId and ParentDocTypeName keep
        /// whatever the caller sets.
        /// </summary>
        public long ParentDocTypeId { get; set; }
        public string ParentDocTypeName { get; set; }
        public string ViewName { get; set; }
        public string RefColumn { get; set; }
        public bool IsSyncEnabled { get; set; }
        /// <summary>
        /// GetQuery selects no column for the child relations, so this list stays as set by the
        /// caller and is null on a new instance.
        /// </summary>
        public List<AppDoctypeRelation> AppDoctypeRelation { get; set; }
        public enum Property
        {
            AppDocTypeId,
            InstalledAppId,
            Doctypeid,
            index,
            DocTypeName,
            IsDefault
        }
        public string __TableName
        {
            get { return "vw_ellanoforms_appdoctypesinfo"; }
        }
        public override Select GetQuery()
        {
            // Each column carries its table name because the joined tables share names such as
            // doctypeid and installedappid. The select also reads versionguid and tenantid, though
            // no property here holds them.
            string[] selectQuery =
            {
                "ellano_appdoctypes.appdoctypeid" ,
                "ellano_appdoctypes.index" ,
                "ellanoforms_doctypes.doctypeid",
                "ellanoforms_doctypes.doctypename",
                "ellano_appdoctypes.installedappid",
                "ellano_appdoctypes.isdefault",
                "ellano_appdoctypes.viewname",
                "ellano_appdoctypes.refcolumn",
                "ellano_appdoctypes.versionguid",
                "ellano_installedapps.issyncenabled",
                "ellano_appdoctypes.tenantid"
            };
            // Both joins are inner, so an appdoctype row whose doctype or installed app has no
            // matching row is left out of the result.
            return new Select("ellano_appdoctypes").Columns(selectQuery).InnerJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoforms_doctypes.doctypeid", "ellano_appdoctypes.doctypeid")).InnerJoin("ellano_installedapps", Exp.EqColumns("ellano_appdoctypes.installedappid", "ellano_installedapps.installedappid"));
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("Index", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
