/*
 * Reads tags from the tags table, keeping only status 1, and joins each tag to its category, its
 * tag group, its direct parent and its root tag. The last two are self-joins through the parent
 * and roottag aliases. The query also derives two text columns: tagrootname, built from the tag's
 * name and its root's name, and showtype, built from tagshowtypeid. The parameterless constructor
 * serves rows read from the query, and the two-argument constructor builds bare option entries.
 * GetDefaultSort orders the result by tag name.
 */
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    /// <summary>
    /// One tag with its category, group, direct parent and root tag. Many members, such as level,
    /// isLeaf, expanded and _children, have no column in this query and are left for callers to
    /// set.
    /// </summary>
    public class Tag : BaseInfo, IInfo
    {
        /// <summary>
        /// Leaves every member at its default: ids 0, strings and lists null.
        /// </summary>
        public Tag() { }

        /// <summary>
        /// A select2 option: the text shown and the value picked (kept as TagName).
        /// </summary>
        public Tag(string displayText, string tagName)
        {
            // Only DisplayText and TagName are set; TagId stays 0 and every list stays null.
            DisplayText = displayText;
            TagName = tagName;
        }

        public long TagId { get; set; }

        public string TagName { get; set; }

        /// <summary>
        /// The tags table stores a display text separate from tagname.
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// Read from the parent alias; null when the tag has no parent row.
        /// </summary>
        public string ParentTagDisplayText { get; set; }

        public string TempTagName { get; set; }

        /// <summary>
        /// No column fills this list; it is null unless a caller assigns it.
        /// </summary>
        public List<Tag> TagNameList { get; set; }

        public long TagCategoryId { get; set; }

        /// <summary>
        /// Comes from the inner-joined categories table, so a tag whose category row is missing is
        /// not returned at all.
        /// </summary>
        public long ParentTagCategoryId { get; set; }

        public string CategoryName { get; set; }

        public bool IsSystemGenerated { get; set; }

        public string ColorCode { get; set; }

        public long LobColorCode { get; set; }

        /// <summary>
        /// Comes from the left-joined tag groups, as GroupName does, so both are null when
        /// taggroupid matches no group.
        /// </summary>
        public string ShortCode { get; set; }

        public long LobId { get; set; }

        public long TagGroupId { get; set; }

        /// <summary>
        /// The stored parent id. The parent alias joins on it, and ParentTagId is derived from that
        /// join.
        /// </summary>
        public long ParentId { get; set; }

        public string ParentName { get; set; }

        public bool IsRequired { get; set; }

        public bool IsMultiple { get; set; }

        public string GroupName { get; set; }

        public string AppliedFor { get; set; }

        public bool IsGlobal { get; set; }

        public string RefGuid { get; set; }

        /// <summary>
        /// For example, a tag with parentid 42 and no tag 42 reads ParentTagId 0, while ParentId
        /// still reads 42.
        /// </summary>
        public long ParentTagId { get; set; }

        /// <summary>
        /// Unlike ParentTagId it is not coalesced, so it is null when no parent row joins.
        /// </summary>
        public string ParentTagName { get; set; }

        /// <summary>
        /// Coalesced to an empty string rather than null when parentrootid matches no tag.
        /// </summary>
        public string ParentRootName { get; set; }

        public bool DisableGroups { get; set; }

        public Tag ParentDetails { get; set; }

        public string TagImage { get; set; }

        public bool IsSingleTag { get; set; }

        /// <summary>
        /// The query maps 1 to Select2 and 2 to Checkbox in the showtype column; any other value
        /// gives '0'.
        /// </summary>
        public int TagShowTypeId { get; set; }

        /// <summary>
        /// The roottag alias joins on this id to supply ParentRootName.
        /// </summary>
        public long ParentRootId { get; set; }

        public int TagTypeId { get; set; }

        public string AutoTags { get; set; }

        public string TagShowTypes { get; set; }

        public int level { get; set; }

        public string parent { get; set; }

        public bool isLeaf { get; set; }

        public bool expanded { get; set; }

        public bool loaded { get; set; }

        public bool IsParent { get; set; }

        public bool IsAssignTag { get; set; }

        public long TagItemId { get; set; }

        /// <summary>
        /// Not filled by the query; RootTag, ParentDetails and parentTag hold whole Tag objects
        /// that only callers set.
        /// </summary>
        public Tag RootTag { get; set; }

        public long CategoryId { get; set; }

        public string GroupId { get; set; }

        public Tag parentTag { get; set; }

        public long DocPropertyId { get; set; }

        public long ContactId { get; set; }

        public string TagCategoryUniqueKey { get; set; }

        public string IncludedTags { get; set; }

        public string ExcludedTags { get; set; }

        public string LobIds { get; set; }

        public long TempTagId { get; set; }

        public long TempParentId { get; set; }

        public List<Tag> _children { get; set; }

        public bool HasChild { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// FreezeTag and IsHide are read straight from the tags table with no join or default.
        /// </summary>
        public bool FreezeTag { get; set; }
        
        public bool IsHide { get; set; }

        /// <summary>
        /// Several members, such as TenantId, RemoteId and StatusId, name columns the query selects
        /// that have no property of the same name here.
        /// </summary>
        public enum Property
        {
            TagId,
            TagName,
            TagCategoryId,
            LobId,
            ColorCode,
            TagGroupId,
            GroupName,
            ParentId,
            IsRequired,
            IsMultiple,
            TenantId,
            AppliedFor,
            RefGuid,
            ParentTagName,
            IsSingleTag,
            TagTypeId,
            AutoTags,
            RemoteId,
            CategoryName,
            DocPropertyId,
            ParentRootId,
            ParentRootName,
            ShortCode,
            StatusId,
            ParentTagCategoryId,
            FreezeTag,
            IsHide
        }

        /// <summary>
        /// GetQuery builds its select from the base tables and their joins, not from this name.
        /// </summary>
        public string __TableName => "vw_ellanocmn_tagsinfo";

        /// <summary>
        /// Only tags with statusid 1 are returned, so tags with any other status never appear
        /// through this query.
        /// </summary>
        public override Select GetQuery()
        {
            // parenttagid is coalesced to 0, so a tag without a parent reads as parent 0 rather
            // than null.
            string[] columns = {
                TableName.EllanoTags + ".tagid",
                TableName.EllanoTags + ".freezetag",
                TableName.EllanoTags + ".ishide",
                TableName.EllanoTags + ".tagname",
                TableName.EllanoTags + ".displaytext",
                TableName.EllanoTags + ".issystemgenerated",
                TableName.EllanoTags + ".colorcode",
                TableName.EllanoTags + ".parentid",
                TableName.EllanoTags + ".tagcategoryid",
                TableName.EllanoTagCategories + ".parenttagcategoryid",
                TableName.EllanoTags + ".isrequired",
                TableName.EllanoTags + ".ismultiple",
                TableName.EllanoTags + ".taggroupid",
                TableName.EllanoTagGroups + ".groupname",
                TableName.EllanoTagGroups + ".shortcode",
                TableName.EllanoTagCategories + ".categoryname",
                TableName.EllanoTags + ".tenantid",
                TableName.EllanoTags + ".refguid",
                TableName.EllanoTags + ".isglobal",
                TableName.EllanoTags + ".appliedfor",
                "COALESCE(parent.tagid, 0::bigint) AS parenttagid",
                "parent.tagname AS parenttagname",
                "parent.displaytext AS parenttagdisplaytext",
                TableName.EllanoTagCategories + ".disablegroups",
                TableName.EllanoTags + ".tagimage",
                TableName.EllanoTags + ".tagshowtypeid",
                TableName.EllanoTags + ".parentrootid",
                "COALESCE(roottag.tagname, ''::character varying) AS parentrootname",
                TableName.EllanoTags + ".versionguid",
                TableName.EllanoTags + ".statusid",
                TableName.EllanoTags + ".createddate",
                TableName.EllanoTags + ".createdby",
                TableName.EllanoTags + ".lastupdateddate",
                TableName.EllanoTags + ".lastupdatedby",
                TableName.EllanoTags + ".latid",
                TableName.EllanoTags + ".lngid",
                TableName.EllanoTags + ".sourceid",
                TableName.EllanoTags + ".ownerid",
                TableName.EllanoTags + ".remoteid",
                TableName.EllanoTags + ".tagtypeid",
                TableName.EllanoTags + ".autotags",
                TableName.EllanoTags + ".docpropertyid",
                TableName.EllanoTags + ".description",
                "((" + TableName.EllanoTags + ".tagname::text || '('::bpchar::text) || COALESCE(roottag.tagname, ''::bpchar::character varying)::text) || ')'::bpchar::text AS tagrootname",
                TableName.EllanoTags + ".tagshowtypeid AS tagshowtype",
                "CASE WHEN "+TableName.EllanoTags + ".tagshowtypeid = 1 THEN 'Select2'::text WHEN "+TableName.EllanoTags + ".tagshowtypeid = 2 THEN 'Checkbox'::text ELSE '0'::text END AS showtype"
            };
            // The tags table is joined to itself twice, as roottag and parent. The aliases keep
            // those columns apart from the tag's own columns.
            Select query = new Select(TableName.EllanoTags)
            .Columns(columns)
            .InnerJoin(TableName.EllanoTagCategories, Exp.EqColumns(TableName.EllanoTags + ".tagcategoryid", TableName.EllanoTagCategories + ".tagcategoryid"))
            .LeftOuterJoin("ellanocmn_tags roottag", Exp.EqColumns(TableName.EllanoTags + ".parentrootid", "roottag.tagid"))
            .LeftOuterJoin("ellanocmn_tags parent", Exp.EqColumns(TableName.EllanoTags + ".parentid", "parent.tagid"))
            .LeftOuterJoin(TableName.EllanoTagGroups, Exp.EqColumns(TableName.EllanoTags + ".taggroupid", TableName.EllanoTagGroups + ".taggroupid"))
            .Where(Exp.Eq(TableName.EllanoTags + ".statusid", 1));

            // The tagrootname column joins the tag's name and the root's name in brackets. For
            // example, tag Alpha under root Base gives Alpha(Base), and with no root it gives
            // Alpha().
            return query;
        }

        /// <summary>
        /// The parent's name is selected as parenttagname, so tagname in the sort can only refer to
        /// the tag's own name.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            // Ascending by name, so the order among equal names is left to the database.
            sort.Add(new Sort("tagname", SortOrder.Ascending));
            return sort;
        }
    }
}
