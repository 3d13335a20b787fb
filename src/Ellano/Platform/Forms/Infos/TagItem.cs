/*
 * Describes a tag assigned to a record identified by RefId and RefGuid, and builds the query that
 * reads such assignments together with their tag, category, group and root tag names. GetQuery
 * starts from ellanocmn_tagitems and joins the tag, its category, its group and the tag's parent
 * root, while __TableName names the view vw_ellanocmn_tagiteminfo. GetDefaultSort orders rows by
 * tagitemid ascending.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{

    public class TagItem : BaseInfo, IInfo
    {

        #region Properties

        public long TagItemId { get; set; }

        /// <summary>
        /// Tag holds an object of the Tag class; the query below selects flat tag columns and does
        /// not build this object.
        /// </summary>
        public Tag Tag { get; set; }

        public long TagId { get; set; }

        public string RefGuid { get; set; }
        
        public long RefId { get; set; }

        public long TagCategoryId { get; set; }

        public long TagGroupId { get; set; }

        public string GroupName { get; set; }

        public long ParentRootId { get; set; }

        public long AutoAssignedFromTagItemId { get; set; }

        public bool IsAutoAssigned { get; set; }

        public long ParentTagId { get; set; }

        public string TagName { get; set; }

        public string ParentRootName { get; set; }

        public long SectionId { get; set; }

        #endregion

        #region IInfo Implementation
        public enum Property
        {
            TagItemId,
            TagId,            
            RefId,
            RefGuid,
            TagCategoryId,
            AutoAssignedFromTagItemId,
            IsAutoAssigned,
            TagName,
			LobId,
            ParentRootId,
            TagGroupId
        }
        
        public string __TableName
        {
            get
            {
                return "vw_ellanocmn_tagiteminfo";
            }
        }


        public override Select GetQuery()
        {
            // Every name is qualified with its table because names such as tagid and tagname exist
            // in more than one joined table. parentroot.tagname is renamed to parentrootname so it
            // does not clash with ellanocmn_tags.tagname in the result.
            string[] columns = { "ellanocmn_tagitems.tagitemid",
                                 "ellanocmn_tagitems.tagid",
                                 "ellanocmn_tagitems.refid",
                                 "ellanocmn_tags.tagname",
                                 "ellanocmn_tags.tagcategoryid",
                                 "parentroot.tagname AS parentrootname",
                                 "ellanocmn_tags.taggroupid",
                                 "ellanocmn_tagcategories.categoryname",
                                 "ellanocmn_taggroups.groupname",
                                 "ellanocmn_tags.parentrootid",
                                 "ellanocmn_tagitems.isautoassigned",
                                 "ellanocmn_tagitems.autoassignedfromtagitemid",
                                 "ellanocmn_tagitems.statusid",
                                 "ellanocmn_tagitems.versionguid",
                                 "ellanocmn_tagitems.createddate",
                                 "ellanocmn_tagitems.createdby",
                                 "ellanocmn_tagitems.lastupdateddate",
                                 "ellanocmn_tagitems.lastupdatedby",
                                 "ellanocmn_tagitems.latid",
                                 "ellanocmn_tagitems.lngid",
                                 "ellanocmn_tagitems.sourceid",
                                 "ellanocmn_tagitems.ownerid",
                                 "ellanocmn_tagitems.remoteid",
                                 "ellanocmn_tagitems.tenantid",
                                 "ellanocmn_tagitems.refguid"};
            // The three inner joins drop any tag item whose tag, category or group row is missing,
            // so only items linked through all three are returned.
            var query = new Select("ellanocmn_tagitems")
                               .Columns(columns)
                               .InnerJoin("ellanocmn_tags", Exp.EqColumns("ellanocmn_tagitems.tagid", "ellanocmn_tags.tagid"))
                               .InnerJoin("ellanocmn_tagcategories", Exp.EqColumns("ellanocmn_tags.tagcategoryid", "ellanocmn_tagcategories.tagcategoryid"))
                               .InnerJoin("ellanocmn_taggroups", Exp.EqColumns("ellanocmn_tags.taggroupid", "ellanocmn_taggroups.taggroupid"))
                               .LeftOuterJoin("ellanocmn_tags parentroot",
                                              Exp.EqColumns("ellanocmn_tags.parentrootid", "parentroot.tagid"));
                               

            return query;
        }

        #endregion

        #region Sorting

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            // Sorting by tagitemid ascending returns items with ids 12, 3 and 7 in the order 3, 7,
            // 12.
            sortList.Add(new Sort("tagitemid", SortOrder.Asc));
              
            return sortList;
        }
         #endregion    
    }
}
