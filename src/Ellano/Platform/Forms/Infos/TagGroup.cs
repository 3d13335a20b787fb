/*
 * Reads tag groups from ellanocmn_taggroups through the query built in GetQuery and, by default,
 * orders them by group name ascending. The Property enum lists names for referring to its columns.
 * TagList can carry a group's tags, but the query selects only group-level columns and fills no
 * tag rows.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Infos
{

    public class TagGroup : BaseInfo, IInfo
    {

        #region Properties

        public long TagGroupId { get; set; }

        public string GroupName { get; set; }

        public string RemoteId { get; set; }

        public List<Tag> TagList { get; set; }

        #endregion

        #region IInfo Implementation

        public enum Property
        {
            TagGroupId,
            GroupName,
            StatusId,
            RemoteId
        }

        public string __TableName
        {
            get
            {
                return "ellanocmn_taggroups";
            }
        }


        public override Select GetQuery()
        {
            // The selected columns include the group row's status, tenant, version and created or
            // updated fields, plus lobid taken from the joined table.
            var columns = new string[]
            {
                "tg.taggroupid",
                "tg.groupname",
                "tg.statusid",
                "tg.shortcode",
                "tg.tenantid",
                "tg.versionguid",
                "tg.createddate",
                "tg.createdby",
                "tg.lastupdateddate",
                "tg.lastupdatedby",                
                "tg.installedappid",
                "l.lobid",
				"tg.remoteid"
            };
            // The left outer join keeps every tag group even when no joined row has its
            // taggroupid; for such a group, lobid comes back null.
            var query = new Select("ellanocmn_taggroups tg")
                               .Columns(columns)
                               .LeftOuterJoin("galmeliocmn_lobs l", Exp.EqColumns("tg.taggroupid", "l.taggroupid"));
            return query;
        }

        #endregion

        #region Sorting

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("groupname", SortOrder.Asc));

            return sortList;
        }
         #endregion
    }
}
