/*
 * Reads and maintains tags arranged in trees inside categories and groups. It also manages the tag
 * items and group-wise rows that tie tags to records, the tag-parent rows holding each tag's
 * ancestors, tag settings, and category export and import. Most queries AND their conditions onto
 * the request's current filter and write it back before the base list or single query runs, so a
 * reused request carries earlier conditions forward. Methods that open a transaction commit only
 * when StartedLocal shows they opened it. Saving a tag derives its root, flags its parent and
 * rebuilds the ancestor rows that descendant and leaf queries rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Dependency;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using System.Text.Json;
using Task = System.Threading.Tasks.Task;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Forms.Managers
{
    /// <summary>
    /// Gets its queries and data access from BaseManager. GetListAsync and GetSingleAsync run the
    /// filtered selects, and _repository loads, saves, deletes and executes statements.
    /// GetConnection supplies the connection used for raw SQL. The class declares no fields, so all
    /// state travels in the request objects handed to each method, and their filters, sorting and
    /// paging shape every query.
    /// </summary>
    public class TagManager : BaseManager, ITagManager
    {
        #region Tag
        #region SelectAll Methods
        /// <summary>
        /// To Get all tags of the current tenant
        /// </summary>
        /// <param name="request"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get all tags", AppName = "platform", Description = "get all tags", UniqueName = "ellano_platform_forms_getalltags", MethodName = "getalltags", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Tag>>> GetTagsAsync(SelectRequest request)
        {
            // Scopes the list to the caller's tenant by ANDing TenantId onto whatever filter the
            // request already holds. GetSelectedTagsAsync relies on this: it adds its TagId list
            // first and then calls here to get the tenant condition.
            Exp exp = request.Filter();
            exp &= Exp.Eq(Tag.Property.TenantId.ToString(), request.Identity.TenantId);
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get tags by category, group and parent
        /// </summary>
        /// <param name="request"></param>
        /// <param name="CategoryId"></param>
        /// <param name="TagGroupId"></param>
        /// <param name="ParentId"></param>
        /// <returns>list of tags</returns>
        public async Task<SelectResponse<List<Tag>>> GetTagsAsync(SelectRequest request, long CategoryId, long TagGroupId, long ParentId)
        {
            // Category is always matched, while a group or parent of zero adds no condition, so
            // zero means any. For example, category 5, group 0 and parent 12 yield the tags of
            // category 5 whose direct parent is 12. ReconfigureTagChildrenAsync calls it this way
            // to list a tag's direct children.
            Exp exp = request.Filter();
            exp &= Exp.Eq(Tag.Property.TagCategoryId.ToString(), CategoryId);
            if (TagGroupId != 0)
            {
                Exp exp1 = Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId);
                exp = Exp.And(exp, exp1);
            }
            if (ParentId != 0)
            {
                Exp exp2 = Exp.Eq(Tag.Property.ParentId.ToString(), ParentId);
                exp = Exp.And(exp, exp2);
            }
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get active visible tags by group and category
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagGroupId"></param>
        /// <param name="CategoryId"></param>
        /// <returns>list of tags</returns>
        public async Task<SelectResponse<List<Tag>>> GetTagsAsync(SelectRequest request, long TagGroupId, long CategoryId)
        {
            // This overload takes the group before the category, the reverse of the four-argument
            // overload, so swapping the arguments changes which column each id is matched against.
            // A zero category matches on group alone. Only tags with StatusId 1 and IsHide false
            // come back. That is why both autocomplete methods use this overload for typed
            // searches and assignment lists.
            Exp exp = request.Filter();
            if (CategoryId != 0)
                exp &= Exp.And(Exp.Eq(Tag.Property.TagCategoryId.ToString(), CategoryId), Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId));
            else
                exp &= Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId);
            exp &= Exp.Eq(Tag.Property.StatusId.ToString(), 1);
            exp &= Exp.Eq(Tag.Property.IsHide.ToString(), false);
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get the last child tags below a tag in a group and category
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <param name="TagGroupId"></param>
        /// <param name="TagCategoryId"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get tag by tagid groupid categoryid", ParamName1 = "tagid", ParamName2 = "taggroupid", ParamName3 = "tagcategoryid", AppName = "platform", Description = "to get tag by tagid groupid categoryid", UniqueName = "ellano_platform_forms_gettagbyidgroupcategory", MethodName = "gettag", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Tag>>> GetTagAsync(SelectRequest request, long TagId, long TagGroupId, long TagCategoryId)
        {
            // Returns the leaf tags under TagId: tags that are no tag's parent and that have a
            // tag-parent row naming TagId as ancestor. ReconfigureTagParentsAsync writes one such
            // row per ancestor, so this reaches leaves at any depth, not only direct children. Any
            // exception becomes an error response with code 1, which GetTagsByTagTypeIdAsync
            // detects through Status.
            try
            {
                Exp exp = request.Filter();
                TagEntity tagEntity = new TagEntity();
                // Subquery over every tag's ParentId column. Negated below, it drops each tag that
                // is the parent of some other tag, leaving only tags without children.
                Select sql = new Select(tagEntity.__TableName).Columns(new string[] { "ParentId" });
                Exp exp2 = exp & !Exp.In(Tag.Property.TagId.ToString(), sql);

                TagParentEntity tagParentEntity = new TagParentEntity();
                Exp sqlexp = Exp.Eq(Tag.Property.ParentId.ToString(), TagId);
                // Selects from the tag-parent table the TagId of every row whose ParentId is the
                // given tag, that is, every recorded descendant of it.
                Select sql2 = new Select(tagParentEntity.__TableName).Columns(new string[] { "TagId" }).Where(sqlexp);
                Exp exp3 = exp2 & Exp.In(Tag.Property.TagId.ToString(), sql2);
                Exp exp4 = exp3 & Exp.And(Exp.Eq(Tag.Property.TagCategoryId.ToString(), TagCategoryId), Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId));
                // The tenant condition is added last. Category and group must both match exactly
                // here, since no zero check is made, so a group of 0 only matches tags stored with
                // group 0.
                Exp exp5 = exp4 & Exp.Eq(Tag.Property.TenantId.ToString(), request.Identity.TenantId);
                request.Filter(exp5);

                return await base.GetListAsync<Tag>(request);
            }
            catch (Exception ex)
            {
                return SelectResponse<List<Tag>>.CreateErrorResponse("1", "Error : " + ex.Message);
            }
        }

        /// <summary>
        /// To Get tags linked to a record through its tag collections
        /// </summary>
        /// <param name="request"></param>
        /// <param name="RefId"></param>
        /// <param name="TagGroupId"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get tags by refid and taggroupid", AppName = "platform", Description = "get tags by refid and taggroupid", UniqueName = "ellano_platform_forms_gettags_by_refid_taggroupid", MethodName = "gettagsbyrefidandtaggroup", ModuleName = "forms", PackageName = "ellano", ParamName1 = "refid", ParamName2 = "taggroupid")]
        public async Task<SelectResponse<List<Tag>>> GetTagsByRefIdAsync(SelectRequest request, long RefId, long TagGroupId)
        {
            // Resolves a record's tags in three hops. First it reads the group-wise row for RefId
            // and TagGroupId, then each tag collection named in its TagCollectionIds, then each
            // tag listed in that collection's TagIds. Every hop is a separate query through the
            // same request. The response it builds carries only Result, never paging totals or
            // status from the underlying queries.
            Exp exp = request.Filter();
            exp &= Exp.Eq(GroupWiseTag.Property.RefId.ToString(), RefId);
            exp &= Exp.Eq(GroupWiseTag.Property.TagGroupId.ToString(), TagGroupId);
            request.Filter(exp);

            SelectResponse<GroupWiseTag> groupWiseTagsInfo = await base.GetSingleAsync<GroupWiseTag>(request);
            SelectResponse<List<Tag>> tagsInfo = new SelectResponse<List<Tag>>();
            // Starts with an empty list, so a missing group-wise row or empty collections yield an
            // empty Result rather than null.
            tagsInfo.Result = new List<Tag>();

            if (groupWiseTagsInfo.Result != null)
            {
                string collectionIds = groupWiseTagsInfo.Result.TagCollectionIds;
                // An empty string or the single value 0 means the row holds no collections.
                // Otherwise the value is pipe-separated, for example 3|7 names collections 3 and
                // 7.
                if (!string.IsNullOrEmpty(collectionIds) && collectionIds != "0")
                {
                    string[] tagCollectionIds;
                    // A value without a pipe is wrapped as a one-element array, so the loop below
                    // handles a single id and a list alike.
                    if (collectionIds.Contains('|'))
                        tagCollectionIds = collectionIds.Split('|');
                    else
                        tagCollectionIds = new string[] { collectionIds };

                    foreach (string tagCollectionId in tagCollectionIds)
                    {
                        // Zero and empty segments, such as the one a trailing pipe leaves, are
                        // skipped before conversion to a long.
                        if (tagCollectionId != "0" && !string.IsNullOrEmpty(tagCollectionId))
                        {
                            // Each collection costs one query and each of its tags another. A
                            // record with two collections of three tags each therefore needs eight
                            // lookups after the group-wise row.
                            SelectResponse<TagCollection> tagCollectionInfo = await GetTagCollectionAsync(request, Convert.ToInt64(tagCollectionId));
                            if (tagCollectionInfo.Result != null)
                            {
                                string LinkTagIds = tagCollectionInfo.Result.TagIds;
                                if (!string.IsNullOrEmpty(LinkTagIds))
                                {
                                    // Unlike the collection ids, these segments are not filtered,
                                    // so each one must parse as a long for Convert.ToInt64. A
                                    // collection with TagIds 10|11 adds tags 10 and 11 in that
                                    // order, and ids that return no tag are left out.
                                    string[] TagIds = LinkTagIds.Split('|');
                                    for (int t = 0; t < TagIds.Length; t++)
                                    {
                                        SelectResponse<Tag> tagInfo = await GetTagAsync(request, Convert.ToInt64(TagIds[t]));
                                        if (tagInfo.Result != null)
                                            tagsInfo.Result.Add(tagInfo.Result);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return tagsInfo;
        }

        /// <summary>
        /// To Get the child tags of the "Contact Type" tag
        /// </summary>
        /// <param name="request"></param>
        /// <returns>list of tags</returns>
        public async Task<SelectResponse<List<Tag>>> GetChildTagsAsync(SelectRequest request)
        {
            // Finds the direct children of the tag whose name is exactly Contact Type. The name
            // lookup must succeed, because its TagId is read straight from the result.
            SelectResponse<Tag> tagdata = await GetTagAsync(request, "Contact Type");
            Exp exp = request.Filter();
            exp &= Exp.Eq(Tag.Property.ParentId.ToString(), tagdata.Result.TagId);
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get tags by group and category
        /// </summary>
        /// <param name="request"></param>
        /// <param name="LobId"></param>
        /// <param name="CategoryId"></param>
        /// <returns>list of tags</returns>
        public async Task<SelectResponse<List<Tag>>> GetChildTagsAsync(SelectRequest request, long LobId, long CategoryId)
        {
            // LobId is matched against TagGroupId and CategoryId against TagCategoryId. Neither
            // treats zero as a wildcard, unlike the four-argument GetTagsAsync.
            Exp filter = request.Filter();
            filter &= Exp.Eq(Tag.Property.TagCategoryId.ToString(), CategoryId);
            filter &= Exp.Eq(Tag.Property.TagGroupId.ToString(), LobId);
            request.Filter(filter);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get tabulator tags by parent tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ParentRootId"></param>
        /// <returns>list of tags with child markers</returns>
        [SelectMethod(ApiName = "get tabulator tags by parentid", AppName = "platform", ParamName1 = "parentrootid", Description = "get tabulator tags by parent tagid", UniqueName = "ellano_platform_forms_gettabulatortagsbyparentrootid", MethodName = "gettabulatortagsbyrootparentid", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Tag>>> GetTabulatorTagsByRootParentIdAsync(SelectRequest request, long ParentRootId)
        {
            // Lists the direct children of ParentRootId, matched on the ParentId column rather
            // than the ParentRootId column, sorted by ascending TagId. Each row is prepared for a
            // tree display with a display name, a parent display text and a marker for whether it
            // has children.
            Exp exp = request.Filter();
            SortList sortList = new SortList();
            sortList.Add(new Sort("TagId", SortOrder.Ascending));
            request.SortBy(sortList);
            exp &= Exp.Eq(Tag.Property.ParentId.ToString(), ParentRootId);
            request.Filter(exp);

            SelectResponse<List<Tag>> tagsInfo = await base.GetListAsync<Tag>(request);
            SelectResponse<List<Tag>> result = new SelectResponse<List<Tag>>();
            List<Tag> taginfo = new List<Tag>();
            foreach (Tag t in tagsInfo.Result)
            {
                // TempTagName prefers a non-empty DisplayText and falls back to TagName. For
                // example, TagName Red with DisplayText Crimson shows Crimson, while an empty
                // DisplayText shows Red.
                t.TempTagName = t.TagName;
                if (t.DisplayText != "" && t.DisplayText != null)
                    t.TempTagName = t.DisplayText;

                // A missing parent display text is filled with the parent's plain name, so the row
                // has a parent label whenever the parent name is known.
                if (t.ParentTagDisplayText == "" || t.ParentTagDisplayText == null)
                    t.ParentTagDisplayText = t.ParentTagName;

                // One extra query per row decides the marker. _children becomes an empty list when
                // children exist and stays null otherwise, so callers can tell expandable rows
                // apart without the children themselves being loaded.
                SelectResponse<List<Tag>> parentTagInfo = await GetTagsByParentIdAsync(request, t.TagId);
                t._children = null;
                if (parentTagInfo.Result.Count != 0)
                    t._children = new List<Tag>();

                taginfo.Add(t);
            }
            // A new response is returned holding only the list, so paging totals and status from
            // the underlying query are not passed on.
            result.Result = taginfo;
            return result;
        }

        /// <summary>
        /// To Get tags by parent tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ParentTagId"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get tags by parentid", AppName = "platform", Description = "get tags by parentid", UniqueName = "ellano_platform_forms_gettagsbyparentid", MethodName = "gettagsbyparentid", ModuleName = "forms", PackageName = "ellano", ParamName1 = "parenttagid")]
        public async Task<SelectResponse<List<Tag>>> GetTagsByParentIdAsync(SelectRequest request, long ParentTagId)
        {
            // Returns direct children only, ordered by ascending TagId. DeleteTagAsync uses it to
            // refuse deleting a tag that still has children, and again to check whether a parent
            // lost its last child.
            Exp exp = request.Filter();
            SortList sortList = new SortList();
            sortList.Add(new Sort("TagId", SortOrder.Ascending));
            request.SortBy(sortList);
            exp &= Exp.Eq(Tag.Property.ParentId.ToString(), ParentTagId);
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get all tags below a root tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ParentRootId"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get all tags by parentrootid", AppName = "platform", ParamName1 = "parentrootid", Description = "get all tags by parent tagid", UniqueName = "ellano_platform_forms_getalltagsbyparentrootid", MethodName = "getalltagsbyrootparentid", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Tag>>> GetAllTagsByRootParentIdAsync(SelectRequest request, long ParentRootId)
        {
            // Returns the whole tree below a root in one query, because SaveTagAsync stores each
            // tag's topmost ancestor in ParentRootId. An existing root stores its own id there
            // once it has been updated, so the root itself may appear in the list as well.
            Exp exp = request.Filter();
            SortList sortList = new SortList();
            sortList.Add(new Sort("TagId", SortOrder.Ascending));
            request.SortBy(sortList);
            exp &= Exp.Eq(Tag.Property.ParentRootId.ToString(), ParentRootId);
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get tags by category
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagCategoryId"></param>
        /// <returns>list of tags</returns>
        public async Task<SelectResponse<List<Tag>>> GetTagsByTagCategoryIdAsync(SelectRequest request, long TagCategoryId)
        {
            // Returns every tag of the category regardless of group or position in the tree.
            // BuildTagCategoryRequestAsync exports exactly this set.
            Exp exp = request.Filter();
            exp &= Exp.Eq(Tag.Property.TagCategoryId.ToString(), TagCategoryId);
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get tags by category or parent category within a group
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagGroupId"></param>
        /// <param name="CategoryId"></param>
        /// <returns>list of tags</returns>
        public async Task<SelectResponse<List<Tag>>> GetTagsByParentTagCategoryIdAsync(SelectRequest request, long TagGroupId, long CategoryId)
        {
            // A tag qualifies through its own category or through its ParentTagCategoryId, in both
            // cases within TagGroupId. The second condition is ORed onto the whole expression
            // built so far, including any filter the request arrived with.
            Exp exp = request.Filter();
            exp &= Exp.And(Exp.Eq(Tag.Property.TagCategoryId.ToString(), CategoryId), Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId));
            exp |= Exp.And(Exp.Eq(Tag.Property.ParentTagCategoryId.ToString(), CategoryId), Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId));
            request.Filter(exp);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get the root tags of a category visible to the current user
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagCategoryId"></param>
        /// <param name="FilterTagGroupIds"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get current user tags by categoryid", AppName = "platform", ParamName1 = "tagcategoryid", ParamName2 = "filtertaggroupids", Description = "get current user tags by categoryid", UniqueName = "ellano_platform_forms_getcurrentusertagsbycategoryid", MethodName = "getcurrentusertagsbycategoryid", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Tag>>> GetCurrentUserTagsByCategoryIdAsync(SelectRequest request, long TagCategoryId, string FilterTagGroupIds)
        {
            // Lists the root tags (ParentId 0, StatusId 1) of a category, limited to the tag
            // groups the user may see. FilterTagGroupIds is a comma-separated list of group ids.
            // An empty string applies no group filter for unrestricted callers. Failures become an
            // error response with code 1.
            try
            {
                // The filter is captured before the helper lookups below, which write their own
                // conditions into request. Setting exp at the end replaces those, so the final
                // query starts from the filter the caller supplied.
                Exp exp = request.Filter();
                long userId = request.Identity.UserId;
                bool isAdmin = request.Identity.IsAdmin;

                // The list is split before the empty check. An empty string then converts nothing
                // and leaves filterTagGroupIdArray empty, while any non-numeric segment makes
                // Convert.ToInt64 throw into the catch.
                string[] filterTagGroupArray = FilterTagGroupIds.Split(',');
                List<long> filterTagGroupIdArray = new List<long>();
                if (!string.IsNullOrEmpty(FilterTagGroupIds))
                    filterTagGroupIdArray = filterTagGroupArray.Select(x => Convert.ToInt64(x)).ToList();

                // Group-wise rows whose RefId is the user's id are read as the user's group
                // assignments.
                SelectResponse<List<GroupWiseTag>> groupWiseTags = await GetGroupWiseTagAsync(request, userId);
                List<GroupWiseTag> assignedTagGroups = groupWiseTags.Result;

                string tagcategoryname = "";
                // The category name is fetched only to exempt the category named items from the
                // group restriction below.
                SelectResponse<TagCategory> tagcategoryinfo = await GetTagCategoryAsync(request, TagCategoryId);
                if (tagcategoryinfo.Result != null)
                    tagcategoryname = tagcategoryinfo.Result.CategoryName;

                // The restriction applies only to a signed-in non-admin user with an assignment
                // list, and never to the category named items in any letter case. A missing
                // category leaves the name empty, so it does not exempt anything.
                if (assignedTagGroups != null && userId != 0 && !isAdmin && tagcategoryname.ToLower() != "items")
                {
                    // If any requested group is among the assigned ones, the whole requested list
                    // is used; otherwise all assigned groups are. With assignments 4 and 9, a
                    // filter of 9,12 yields groups 9 and 12, while a filter of 12 or an empty
                    // filter yields 4 and 9.
                    List<long> tagGroupIds = assignedTagGroups.Select(x => x.TagGroupId).ToList();
                    bool isFilterIdExist = false;
                    foreach (long filterId in filterTagGroupIdArray)
                    {
                        int index = tagGroupIds.FindIndex(x => x == filterId);
                        if (index != -1)
                            isFilterIdExist = true;
                    }

                    if (isFilterIdExist)
                        exp &= Exp.In(Tag.Property.TagGroupId.ToString(), filterTagGroupIdArray);
                    else
                        exp &= Exp.In(Tag.Property.TagGroupId.ToString(), tagGroupIds);
                }
                else
                {
                    // Unrestricted callers are limited only by an explicit filter list. These are
                    // admins, user id 0, a null assignment list, or the items category.
                    if (!string.IsNullOrEmpty(FilterTagGroupIds))
                        exp &= Exp.In(Tag.Property.TagGroupId.ToString(), filterTagGroupIdArray);
                }

                exp &= Exp.Eq(Tag.Property.StatusId.ToString(), 1);
                // Only roots of the category are returned. Their leaf descendants are fetched
                // separately, as GetTagsByTagTypeIdAsync does with the four-argument GetTagAsync.
                exp &= Exp.And(Exp.Eq(Tag.Property.TagCategoryId.ToString(), TagCategoryId), Exp.Eq(Tag.Property.ParentId.ToString(), 0));

                SortList sortList = new SortList();
                sortList.Add(new Sort("TagId", SortOrder.Ascending));
                request.SortBy(sortList);
                request.Filter(exp);

                return await base.GetListAsync<Tag>(request);
            }
            catch (Exception ex)
            {
                return SelectResponse<List<Tag>>.CreateErrorResponse("1", "Error : " + ex.Message);
            }
        }

        /// <summary>
        /// To Get the root tags of the given categories
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagCategoryIds"></param>
        /// <param name="TagGroupId"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get tagparents by categoryid", AppName = "platform", ParamName1 = "tagcategoryid", ParamName2 = "taggroupid", Description = "get tagparents by categoryid", UniqueName = "ellano_platform_forms_gettagparentsbycategoryid", MethodName = "gettagparentsbycategoryid", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Tag>>> GetTagParentsByCategoryIdAsync(SelectRequest request, string TagCategoryIds, long TagGroupId)
        {
            // Lists root tags across several categories, optionally within one group when
            // TagGroupId is nonzero. Empty segments in TagCategoryIds are dropped, so 3,,5, gives
            // categories 3 and 5. Any exception returns null instead of a response, which
            // GetTagsByTagTypeIdAsync tests for before using the result.
            try
            {
                string[] TagCategoryArray = TagCategoryIds.Split(',');
                List<long> tagCategoryIdArray = TagCategoryArray.Where(x => !string.IsNullOrEmpty(x)).Select(x => Convert.ToInt64(x)).ToList();

                Exp exp = request.Filter();
                SortList sortList = new SortList();
                sortList.Add(new Sort("TagId", SortOrder.Ascending));
                request.SortBy(sortList);

                exp &= Exp.And(Exp.In(Tag.Property.TagCategoryId.ToString(), tagCategoryIdArray), Exp.Eq(Tag.Property.ParentId.ToString(), 0));
                if (TagGroupId != 0)
                    exp &= Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId);
                request.Filter(exp);

                return await base.GetListAsync<Tag>(request);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Get selected tags by tagids
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagIds"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get selected tags", ParamName1 = "tagids", AppName = "platform", Description = "get selected tags by tagids", UniqueName = "ellano_platform_forms_getselectedtags", MethodName = "getselectedtags", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<Tag>>> GetSelectedTagsAsync(SelectRequest request, string TagIds)
        {
            // TagIds is pipe-separated, for example 4|8. The ids go into the IN list as strings,
            // and GetTagsAsync then adds the tenant condition before querying.
            string[] tagids = TagIds.Split('|');
            Exp exp = request.Filter();
            exp = exp & Exp.In(Tag.Property.TagId.ToString(), tagids);
            request.Filter(exp);

            return await GetTagsAsync(request);
        }

        /// <summary>
        /// To Get the last child tags of a group and category
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagGroupId"></param>
        /// <param name="TagCategoryId"></param>
        /// <returns>list of tags</returns>
        public async Task<SelectResponse<List<Tag>>> GetLastChildTagsAsync(SelectRequest request, long TagGroupId, long TagCategoryId)
        {
            // Returns the leaf tags of a group: tags that never appear as a parentid in the
            // tag-parent table, so no tag has them as an ancestor. A nonzero category matches
            // either TagCategoryId or ParentTagCategoryId, so tags filed under subcategories are
            // included. Zero skips the category test entirely.
            Exp filter = request.Filter();
            if (TagCategoryId != 0)
                filter &= Exp.Or(Exp.Eq(TagCategory.Property.TagCategoryId.ToString(), TagCategoryId), Exp.Eq(TagCategory.Property.ParentTagCategoryId.ToString(), TagCategoryId));
            filter &= Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId);
            // The tag-parent table and its parentid column are named directly here rather than
            // through TagParentEntity.
            Select sql = new Select("ellanocmn_tagparents").Columns(new string[] { "parentid" });
            filter &= !Exp.In(Tag.Property.TagId.ToString(), sql);
            request.Filter(filter);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get tags by included tagids
        /// </summary>
        /// <param name="request"></param>
        /// <param name="includedTags"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get includedtags by tagids", AppName = "platform", Description = "get includedtags by tagids", UniqueName = "ellano_platform_forms_getincludedtagbytagids", MethodName = "getincludedtagbytagids", ModuleName = "forms", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<List<Tag>>> GetIncludedTagsAsync(SelectRequest request, string includedTags)
        {
            // includedTags is comma-separated. Empty segments are skipped and the rest are
            // converted with Convert.ToInt64, so a non-numeric segment throws. For example, 10,,11
            // selects tags 10 and 11.
            ArrayList icol = new ArrayList();
            string[] SubTemplates = includedTags.Split(',');
            for (int i = 0; i < SubTemplates.Length; i++)
            {
                string tempresult = SubTemplates[i];
                if (tempresult != "")
                    icol.Add(Convert.ToInt64(tempresult));
            }

            Exp exp = request.Filter();
            Exp filter = exp & Exp.In(Tag.Property.TagId.ToString(), icol);
            request.Filter(filter);

            return await base.GetListAsync<Tag>(request);
        }

        /// <summary>
        /// To Get included and excluded tags grouped by tag group
        /// </summary>
        /// <param name="request"></param>
        /// <param name="includedTags"></param>
        /// <param name="excludedTags"></param>
        /// <param name="tagGroupIds"></param>
        /// <returns>list of tags per group</returns>
        [SelectMethod(ApiName = "get included and excluded tags", AppName = "platform", Description = "to get included and excluded tags", UniqueName = "ellano_platform_forms_getincludedandexcludedtags", MethodName = "getincludedandexcludedtags", ModuleName = "forms", PackageName = "ellano", ParamName1 = "includedtags", ParamName2 = "excludedtags", ParamName3 = "taggroupids")]
        public async Task<SelectResponse<List<Tag>>> GetIncludedAndExcludedTagsAsync(SelectRequest request, string includedTags, string excludedTags, string tagGroupIds)
        {
            // Builds one summary row per tag group, using Tag objects only as carriers for
            // TagGroupId, GroupName, IncludedTags and ExcludedTags. A group named in tagGroupIds
            // shows All with no exclusions. Other groups list the included and excluded tags that
            // belong to them. The value 0 in any argument means that list is absent.
            SelectResponse<List<Tag>> result = new SelectResponse<List<Tag>>();
            List<Tag> obj = new List<Tag>();

            if (tagGroupIds != "0")
            {
                string[] SubTemplates = tagGroupIds.Split(',');
                ArrayList icol = new ArrayList();
                for (int i = 0; i < SubTemplates.Length; i++)
                {
                    string tempresult = SubTemplates[i];
                    if (tempresult != "")
                        icol.Add(Convert.ToInt64(tempresult));
                }

                Exp exp = request.Filter();
                Exp filter = exp & Exp.In(TagGroup.Property.TagGroupId.ToString(), icol);
                request.Filter(filter);

                SelectResponse<List<TagGroup>> data = await base.GetListAsync<TagGroup>(request);
                // Grouping by TagGroupId keeps one row per group even if the query returns a group
                // more than once. The first entry of each group supplies its name.
                List<List<TagGroup>> groupedTagsByTagGroups = data.Result.GroupBy(u => u.TagGroupId).Select(grp => grp.ToList()).ToList();
                for (int i = 0; i < groupedTagsByTagGroups.Count; i++)
                {
                    Tag listobj = new Tag();
                    listobj.TagGroupId = groupedTagsByTagGroups[i][0].TagGroupId;
                    listobj.GroupName = groupedTagsByTagGroups[i][0].GroupName;
                    listobj.IncludedTags = "All";
                    listobj.ExcludedTags = "";
                    obj.Add(listobj);
                }
            }

            // Excluded and included ids are collected into one list, so a single query fetches
            // both kinds of tag. That query only runs when includedTags is not 0, so with included
            // 0 and some excluded ids no rows are added here.
            if (excludedTags != "0" || includedTags != "0")
            {
                ArrayList icol = new ArrayList();
                if (excludedTags != "0")
                {
                    string[] SubTemplates1 = excludedTags.Split(',');
                    for (int i = 0; i < SubTemplates1.Length; i++)
                    {
                        string tempresult = SubTemplates1[i];
                        if (tempresult != "")
                            icol.Add(Convert.ToInt64(tempresult));
                    }
                }

                if (includedTags != "0")
                {
                    string[] SubTemplates = includedTags.Split(',');
                    for (int i = 0; i < SubTemplates.Length; i++)
                    {
                        string tempresult = SubTemplates[i];
                        if (tempresult != "")
                            icol.Add(Convert.ToInt64(tempresult));
                    }

                    Exp exp = request.Filter();
                    Exp filter = exp & Exp.In(Tag.Property.TagId.ToString(), icol);
                    request.Filter(filter);

                    SelectResponse<List<Tag>> data = await base.GetListAsync<Tag>(request);
                    List<List<Tag>> groupedTagsByTagGroups = data.Result.GroupBy(u => u.TagGroupId).Select(grp => grp.ToList()).ToList();

                    for (int i = 0; i < groupedTagsByTagGroups.Count; i++)
                    {
                        string stringdata = "";
                        string exclude = "";
                        Tag listobj = new Tag();
                        listobj.TagGroupId = groupedTagsByTagGroups[i][0].TagGroupId;

                        // Groups that already have an All row are left unchanged, so a whole-group
                        // selection takes precedence over individual tags of that group.
                        Tag removedata = obj.Find(x => x.TagGroupId == groupedTagsByTagGroups[i][0].TagGroupId);
                        if (removedata == null)
                        {
                            listobj.GroupName = groupedTagsByTagGroups[i][0].GroupName;
                            for (int j = 0; j < groupedTagsByTagGroups[i].Count; j++)
                            {
                                Tag groupTag = groupedTagsByTagGroups[i][j];
                                // The excluded list is parsed again for each tag and searched for
                                // its TagId, and a hit appends a segment of the form |Name
                                // (Category). Take included 10,11 and excluded 12, with 10 and 11
                                // in group 2 and 12 in group 3. Group 2 gets two included segments
                                // and group 3 one excluded segment.
                                int index2 = excludedTags.Split(',').Where(s => s != "").Select(s => Convert.ToInt64(s)).ToList().IndexOf(groupTag.TagId);
                                if (index2 >= 0)
                                    exclude = exclude + "|" + groupTag.TagName + " (" + groupTag.CategoryName + ")";

                                int index3 = includedTags.Split(',').Where(s => s != "").Select(s => Convert.ToInt64(s)).ToList().IndexOf(groupTag.TagId);
                                if (index3 >= 0)
                                    stringdata = stringdata + "|" + groupTag.TagName + " (" + groupTag.CategoryName + ")";
                            }
                            // Both strings start with a pipe whenever they are not empty, because
                            // each segment is prefixed with one.
                            listobj.IncludedTags = stringdata;
                            listobj.ExcludedTags = exclude;
                            obj.Add(listobj);
                        }
                    }
                }
            }

            result.Result = obj;
            return result;
        }

        /// <summary>
        /// To Get autocomplete options of included tags
        /// </summary>
        /// <param name="sreq"></param>
        /// <param name="tagGroupId"></param>
        /// <param name="tagCategoryId"></param>
        /// <param name="includedTags"></param>
        /// <param name="term"></param>
        /// <param name="authToken"></param>
        /// <returns>list of options</returns>
        [SelectMethod(ApiName = "get tags by includedtags", AppName = "platform", Description = "get all includedtags", UniqueName = "ellano_platform_forms_includedtagsautocomplete", MethodName = "autoincludedtags", ModuleName = "forms", PackageName = "ellano", ParamName4 = "term", ParamName5 = "authtoken", ParamName1 = "taggroupid", ParamName2 = "tagcategoryid", ParamName3 = "includedtags")]
        public async Task<SelectResponse<List<Option>>> AutoIncludedTagsAsync(SelectRequest sreq, long tagGroupId, long tagCategoryId, string includedTags, string term, string authToken)
        {
            // Builds autocomplete options for tags not yet chosen. includedTags holds the chosen
            // ids, comma-separated. The literal text undefined in includedTags or term is treated
            // as no value. Without a term it offers leaf tags of the group and category; with a
            // term it searches active, visible tags by name. Exceptions are rethrown to the
            // caller.
            try
            {
                Exp filter = sreq.Filter();
                string[] includedtag = includedTags.Split(',');
                // Empty segments are dropped before parsing, so a trailing comma or an empty
                // string leaves no ids to exclude.
                includedtag = includedtag.Where(x => !string.IsNullOrEmpty(x)).ToArray();

                if (includedTags != "undefined")
                {
                    if (includedtag.Length != 0)
                    {
                        // long.Parse is used, so any non-numeric id throws and reaches the rethrow
                        // below.
                        long[] includedTags_Ids = Array.ConvertAll(includedtag, s => long.Parse(s));
                        filter &= !Exp.In(Tag.Property.TagId.ToString(), includedTags_Ids);
                    }
                    if (term != "undefined" && !string.IsNullOrEmpty(term))
                        filter &= Exp.Like(Tag.Property.TagName.ToString(), term);
                }
                else if (term != "undefined" && !string.IsNullOrEmpty(term))
                {
                    filter &= Exp.Like(Tag.Property.TagName.ToString(), term);
                }
                sreq.Filter(filter);

                SelectResponse<List<Tag>> taginfo;
                // An empty term picks GetLastChildTagsAsync, which treats a zero category as any.
                // A term, even the text undefined, picks the three-argument GetTagsAsync, where
                // the group comes before the category and hidden or inactive tags are excluded.
                if (string.IsNullOrEmpty(term))
                    taginfo = await GetLastChildTagsAsync(sreq, tagGroupId, tagCategoryId);
                else
                    taginfo = await GetTagsAsync(sreq, tagGroupId, tagCategoryId);

                List<Option> options = new List<Option>();
                // Each option carries the tag name twice, the id as text and the category name. An
                // empty result yields one placeholder option with an empty value, and TotalRecords
                // counts it, giving 1.
                if (taginfo.Result.Count > 0)
                    options = taginfo.Result.Select(obj => new Option(obj.TagName, obj.TagName, obj.TagId.ToString(), obj.CategoryName)).ToList();
                else
                    options.Add(new Option("No TagGroup found", ""));

                SelectResponse<List<Option>> responseResult = new SelectResponse<List<Option>>();
                responseResult.Result = options;
                responseResult.TotalRecords = options.Count;
                return responseResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To Get the tag hierarchy from the root to the given tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>list of tags</returns>
        [SelectMethod(ApiName = "get tag hierarchy", AppName = "platform", Description = "get tag hierarchy by tagid", UniqueName = "ellano_platform_forms_gettaghierarchybytagid", MethodName = "gettaghierarchy", ModuleName = "forms", PackageName = "ellano", ParamName1 = "tagid")]
        public async Task<SelectResponse<List<Tag>>> GetTagHierarchyAsync(SelectRequest request, long TagId)
        {
            // Walks from TagId up through ParentId until it reaches a root (ParentId 0) or a
            // lookup finds nothing, then reverses the list so the root comes first. If tag 30 has
            // parent 20 and 20 has parent 10, a root, the list is built as 30, 20, 10 and returned
            // as 10, 20, 30. An unknown TagId gives an empty list.
            SelectResponse<List<Tag>> selectResult = new SelectResponse<List<Tag>>();
            List<Tag> result = new List<Tag>();

            SelectResponse<Tag> tagInfo = await GetTagAsync(request, TagId);
            if (tagInfo.Result != null)
            {
                result.Add(tagInfo.Result);
                long parentId = tagInfo.Result.ParentId;
                // Each step up the tree costs one query, and a parent that cannot be read ends the
                // walk with the ancestors found so far.
                while (parentId != 0)
                {
                    SelectResponse<Tag> tagParentInfo = await GetTagAsync(request, parentId);
                    if (tagParentInfo.Result != null)
                    {
                        parentId = tagParentInfo.Result.ParentId;
                        result.Add(tagParentInfo.Result);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            result.Reverse();
            selectResult.Result = result;
            return selectResult;
        }
        #endregion

        #region SelectSingle Methods
        /// <summary>
        /// To Get tag by tagid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>single tag</returns>
        [SelectMethod(ApiName = "get tags", AppName = "platform", Description = "get tag by tagid", UniqueName = "ellano_platform_forms_gettagbytagid", MethodName = "tags", ModuleName = "forms", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<Tag>> GetTagAsync(SelectRequest request, long TagId)
        {
            // Returns a single tag by id. Most tree operations here call it to read parents and
            // roots one query at a time.
            Exp exp = request.Filter();
            exp &= Exp.Eq(Tag.Property.TagId.ToString(), TagId);
            request.Filter(exp);

            return await base.GetSingleAsync<Tag>(request);
        }

        /// <summary>
        /// To Get tag by tagname
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagName"></param>
        /// <returns>single tag</returns>
        [SelectMethod(ApiName = "get tagsbytagname", AppName = "platform", Description = "get tag by tagname", UniqueName = "ellano_platform_forms_gettagbytagname", MethodName = "tagsbytagname", ModuleName = "forms", PackageName = "ellano", ParamName1 = "tagname")]
        public async Task<SelectResponse<Tag>> GetTagAsync(SelectRequest request, string TagName)
        {
            // Exact match on TagName with no other condition of its own, so any scoping must
            // already be on the request. SaveTagByPortabilityProviderAsync does this with group
            // and category.
            Exp exp = request.Filter();
            exp &= Exp.Eq(Tag.Property.TagName.ToString(), TagName);
            request.Filter(exp);

            return await base.GetSingleAsync<Tag>(request);
        }

        /// <summary>
        /// To Get the root navigation tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagCategoryId"></param>
        /// <param name="TagGroupId"></param>
        /// <param name="TagId"></param>
        /// <returns>single tag</returns>
        [SelectMethod(ApiName = "get parent navigation tags ", AppName = "platform", ParamName1 = "tagcategoryid", ParamName2 = "taggroupid", ParamName3 = "tagid", Description = "get parent navigation tags", UniqueName = "ellano_platform_forms_getparenttags", MethodName = "getparentnavtags", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<Tag>> GetParentNavTagsAsync(SelectRequest request, long TagCategoryId, long TagGroupId, long TagId)
        {
            // Returns the tag only if it is a root (ParentId 0) of the category and, when
            // TagGroupId is nonzero, of that group; otherwise the response holds no tag. Any
            // exception returns null rather than a response.
            try
            {
                Exp exp = request.Filter();
                SortList sortList = new SortList();
                sortList.Add(new Sort("TagId", SortOrder.Ascending));
                request.SortBy(sortList);

                exp &= Exp.And(Exp.Eq(Tag.Property.TagCategoryId.ToString(), TagCategoryId), Exp.Eq(Tag.Property.ParentId.ToString(), 0));
                exp &= Exp.Eq(Tag.Property.TagId.ToString(), TagId);
                if (TagGroupId != 0)
                    exp &= Exp.Eq(Tag.Property.TagGroupId.ToString(), TagGroupId);
                request.Filter(exp);

                return await base.GetSingleAsync<Tag>(request);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Check whether a tag name already exists in a group and category
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="tagId"></param>
        /// <param name="tagName"></param>
        /// <param name="tagGroupId"></param>
        /// <param name="tagCategoryId"></param>
        /// <returns>true when the name is taken</returns>
        public async Task<bool> IsTagNameAlreadyExistsAsync(SelectRequest srequest, long tagId, string tagName, long tagGroupId, long tagCategoryId)
        {
            // Starts from a fresh expression instead of the request's filter, so earlier
            // conditions on srequest are replaced. Names must be unique per group and category,
            // and a nonzero tagId is excluded so a tag may keep its own name. Renaming tag 7 to
            // its current name returns false, while another tag with that name in group 2,
            // category 3 makes it true.
            bool result = false;
            Exp exp = Exp.Eq(Tag.Property.TagName.ToString(), tagName);
            exp &= Exp.Eq(Tag.Property.TagCategoryId.ToString(), tagCategoryId);
            exp &= Exp.Eq(Tag.Property.TagGroupId.ToString(), tagGroupId);
            if (tagId != 0)
                exp &= !Exp.Eq(Tag.Property.TagId.ToString(), tagId);

            // The value Filter(exp) returns is passed on as the request to query.
            SelectResponse<Tag> response = await base.GetSingleAsync<Tag>(srequest.Filter(exp));
            if (response.Result != null)
                result = true;

            return result;
        }

        /// <summary>
        /// To Get the tag data of a record as json
        /// </summary>
        /// <param name="request"></param>
        /// <param name="refId"></param>
        /// <param name="formId"></param>
        /// <returns>json of groupwise tags with their tagitems</returns>
        [SelectMethod(ApiName = "bindtagcontroldatabyrefid", AppName = "platform", Description = "bind tagcontroldata by refid", UniqueName = "ellano_platform_forms_bindtagcontroldatabyrefid", MethodName = "bindtagcontroldata", ModuleName = "forms", PackageName = "ellano", ParamName1 = "refid", ParamName2 = "formid")]
        public async Task<SelectResponse<string>> BindTagControlDataAsync(SelectRequest request, long refId, long formId)
        {
            // Produces a JSON string describing a record's tags for a form's tag control: the
            // record's group-wise rows, with all of its tag items attached to the first row. Each
            // item is stamped with the SectionId of the form property whose ControlName is Tag.
            // System.Text.Json does the serialization.
            SelectResponse<string> selectedTagData = new SelectResponse<string>();
            // The form manager is resolved from the dependency container on each call rather than
            // held by this class.
            IFormManager formmanager = DependencyConfig.Resolve<IFormManager>();

            SelectResponse<List<FormProperty>> formPropertiesInfo = await formmanager.GetFormPropertyByFormIdAsync(request, formId);
            FormProperty tagControlData = formPropertiesInfo.Result.Find(i => i.ControlName == "Tag");

            SelectResponse<List<TagItem>> tagitemslist = await GetTagItemsByRefIdAsync(request, refId);
            SelectResponse<List<GroupWiseTag>> grouWiseTagsList = await GetGroupWiseTagAsync(request, refId);

            List<TagItem> tagItemJson = new List<TagItem>();
            List<GroupWiseTag> groupWiseTagJson = new List<GroupWiseTag>();

            foreach (GroupWiseTag item in grouWiseTagsList.Result)
            {
                // Only the id, RefId, TagGroupId and InstalledAppId are copied into the objects
                // that get serialized.
                GroupWiseTag jsonReq = new GroupWiseTag
                {
                    GroupWiseTagId = item.GroupWiseTagId,
                    RefId = item.RefId,
                    TagGroupId = item.TagGroupId,
                    InstalledAppId = item.InstalledAppId
                };
                groupWiseTagJson.Add(jsonReq);
            }

            if (tagitemslist.Result != null)
            {
                foreach (TagItem item in tagitemslist.Result)
                {
                    TagItem tagItemsReq = new TagItem
                    {
                        TagItemId = item.TagItemId,
                        TagId = item.TagId,
                        TagName = item.TagName,
                        TagCategoryId = item.TagCategoryId,
                        TagGroupId = item.TagGroupId,
                        ParentRootId = item.ParentRootId
                    };
                    // Without a property named Tag on the form, SectionId keeps its default value.
                    if (tagControlData != null)
                        tagItemsReq.SectionId = tagControlData.SectionId;

                    tagItemJson.Add(tagItemsReq);
                }
            }

            // Tag items are attached only to the first group-wise row. With no group-wise rows the
            // result is an empty JSON array and the items are not included.
            if (groupWiseTagJson.Count > 0)
                groupWiseTagJson[0].TagItems = tagItemJson;

            string result = JsonSerializer.Serialize(groupWiseTagJson);
            selectedTagData.Result = result;
            return selectedTagData;
        }
        #endregion

        #region Action Methods
        /// <summary>
        /// To Get autocomplete options of tags for assignment
        /// </summary>
        /// <param name="request"></param>
        /// <param name="select2Properties"></param>
        /// <returns>list of options</returns>
        [ActionMethod(ApiName = "autotagsforassignment", AppName = "platform", Description = "to get autotagsforassignment", UniqueName = "ellano_platform_forms_autotagsforassignment", MethodName = "autotagsforassignment", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<List<Option>>> AutoTagsForAssignmentAsync(ActionRequest request, Requests.Select2Property select2Properties)
        {
            // Suggests up to five leaf tags for assignment, excluding tags already bound and
            // optionally limited to descendants of select2Properties.TagId. Group, category,
            // StatusId 1 and IsHide false are added by the three-argument GetTagsAsync. Exceptions
            // are rethrown.
            try
            {
                var srequest = SelectRequest.FromRequest(request);
                Exp exp = null;
                // The name condition is set on the request here and later folded into the final
                // filter. Without a term, exp stays null and the name is not restricted.
                if (!string.IsNullOrEmpty(select2Properties.term))
                {
                    exp = Exp.Like(Tag.Property.TagName.ToString(), select2Properties.term);
                    srequest.Filter(exp);
                }

                Exp exp1 = exp;
                // bindedData is a pipe-separated list of ids already bound to the record, and 0 or
                // an empty string means none. For example, 5|9 excludes tags 5 and 9. Every
                // segment must convert to a long.
                if (select2Properties.bindedData != "0" && select2Properties.bindedData != "")
                {
                    string[] bindedIds = select2Properties.bindedData.Split('|');
                    long[] tagIds = new long[bindedIds.Length];
                    for (int i = 0; i < bindedIds.Length; i++)
                        tagIds[i] = Convert.ToInt64(bindedIds[i]);

                    exp1 &= !Exp.In(Tag.Property.TagId.ToString(), tagIds);
                }

                TagEntity tagEntity = new TagEntity();
                // Excludes every tag that is another tag's parent, so only leaves are offered.
                Select sql = new Select(tagEntity.__TableName).Columns(new string[] { "ParentId" });
                Exp sqlexp = exp1 & !Exp.In(Tag.Property.TagId.ToString(), sql);
                Exp sqlexp2 = sqlexp;
                // A nonzero TagId narrows the leaves to those with a tag-parent row naming it as
                // ancestor, that is, its descendants at any depth.
                if (select2Properties.TagId != 0)
                {
                    TagParentEntity tagParentEntity = new TagParentEntity();
                    Exp tagExp = Exp.Eq(Tag.Property.ParentId.ToString(), select2Properties.TagId);
                    Select sql2 = new Select(tagParentEntity.__TableName).Columns(new string[] { "TagId" }).Where(tagExp);
                    sqlexp2 &= Exp.In(Tag.Property.TagId.ToString(), sql2);
                }

                // The tenant condition is added last, and the combined filter replaces whatever
                // was set on srequest earlier.
                Exp filter = sqlexp2 & Exp.Eq(Tag.Property.TenantId.ToString(), request.Identity.TenantId);
                srequest.Filter(filter);
                // Paging at offset 0 with size 5 caps the suggestions at the first five matches.
                srequest.SetPaging(0, 5);

                SelectResponse<List<Tag>> taginfo = await GetTagsAsync(srequest, select2Properties.TagGroupId, select2Properties.TagCatagoryId);
                List<Option> tags = new List<Option>();
                // Options carry only the name and the id as text. An empty result gives a single
                // placeholder with an empty value.
                if (taginfo.Result.Count > 0)
                    tags = taginfo.Result.Select(obj => new Option(obj.TagName, obj.TagId.ToString())).ToList();
                else
                    tags.Add(new Option("No item found", ""));

                ActionResponse<List<Option>> responseResult = new ActionResponse<List<Option>>();
                responseResult.Result = tags;
                return responseResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To Save a grid of tags
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>list of saved tags</returns>
        [ActionMethod(ApiName = "save tag grid", AppName = "platform", Description = "save tag grid", UniqueName = "ellano_platform_forms_savetaggrid", MethodName = "savetaggrid", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<List<Tag>>> SaveTagGridAsync(ActionRequest request, List<Requests.Tag> obj)
        {
            // Saves rows edited in a grid, where new rows refer to their parent by TempParentId
            // matching the parent's TempTagId. Rows are saved in list order and each saved id is
            // pushed into its child rows, so parents must come before their children. Saving stops
            // at the first failing row and returns that row's message as an error.
            List<Tag> tagList = new List<Tag>();
            Tag result = new Tag();

            foreach (Requests.Tag tag in obj)
            {
                bool hasChild = false;
                // A row has children when any row in the batch points to its TempTagId. The flag
                // is set before saving, so SaveTagAsync stores HasChild on the first pass.
                int childIndex = obj.FindIndex(x => x.TempParentId == tag.TempTagId);
                if (childIndex != -1)
                    hasChild = true;

                // DocPropertyId is kept only for roots (ParentId 0) and zeroed for child rows.
                // IsTagGrid is set on every request built here.
                Requests.Tag tagReq = new Requests.Tag
                {
                    TagName = tag.TagName,
                    DisplayText = tag.DisplayText,
                    TagId = tag.TagId,
                    TagCategoryId = tag.TagCategoryId,
                    IsMultiple = tag.IsMultiple,
                    IsRequired = tag.IsRequired,
                    TagGroupId = tag.TagGroupId,
                    TagShowTypeId = tag.TagShowTypeId,
                    ParentId = tag.ParentId,
                    DocPropertyId = tag.ParentId == 0 ? tag.DocPropertyId : 0,
                    ParentTagCategoryId = tag.ParentTagCategoryId,
                    HasChild = hasChild,
                    IsTagGrid = true,
                    Description = tag.Description,
                    FreezeTag = tag.FreezeTag,
                    IsHide = tag.IsHide
                };

                ActionResponse<Tag> tagInfo = await SaveTagAsync(request, tagReq);
                result = tagInfo.Result;
                // On error the loop ends at once, later rows are not attempted, and the tags
                // collected so far are not returned.
                if (tagInfo.Status == ResponseStatus.Error)
                {
                    ActionResponse<List<Tag>> errorResponse = new ActionResponse<List<Tag>>();
                    errorResponse.Code = "1";
                    errorResponse.Message = tagInfo.Message;
                    errorResponse.Status = ResponseStatus.Error;
                    return errorResponse;
                }

                // The returned tag reports its real ids in the temp fields, so a caller can match
                // saved rows to their stored ids.
                result.TempTagId = result.TagId;
                result.TempParentId = result.ParentId;

                // The Select assigns the saved TagId into ParentId of every row whose TempParentId
                // equals this row's TempTagId, changing those rows as it runs; the loop then
                // writes the projected values back. If row A with TempTagId -1 is saved as 55, a
                // later row B with TempParentId -1 gets ParentId 55 and is saved under A.
                List<long> tagObj = obj.Select(x => x.TempParentId != tag.TempTagId ? x.ParentId : (x.ParentId = result.TagId)).ToList();
                for (int i = 0; i < tagObj.Count; i++)
                    obj[i].ParentId = tagObj[i];

                tagList.Add(result);
            }
            return ActionResponse<List<Tag>>.CreateSuccessResponse("Tag Saved Successfully", tagList);
        }

        /// <summary>
        /// To Save Tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>saved tag</returns>
        [ActionMethod(ApiName = "save tag", AppName = "platform", Description = "save tag", UniqueName = "ellano_platform_forms_savetag", MethodName = "savetag", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<Tag>> SaveTagAsync(ActionRequest request, Requests.Tag obj)
        {
            // Validates the request, then inside a transaction resolves the tags app and creates
            // or loads the tag. It copies the fields, works out the root ancestor and tag type,
            // pushes root settings down the tree and saves. Ancestor rows are rebuilt when the tag
            // is new or its parent changed. A validation message is returned as an error with code
            // 1.
            IAppManager _appmanager = DependencyConfig.Resolve<IAppManager>();
            ActionResponse validateInfo = await obj.ValidateAsync(request);
            if (validateInfo.Status == ResponseStatus.Error)
            {
                ActionResponse<Tag> errorResponse = new ActionResponse<Tag>();
                errorResponse.Code = "1";
                errorResponse.Message = validateInfo.Message;
                errorResponse.Status = ResponseStatus.Error;
                return errorResponse;
            }

            bool isNew = false;
            TagEntity entity;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);

                // The installed app is looked up by a fixed unique name and its id is stored on
                // the tag. When it is missing, the transaction is rolled back if opened here and
                // an error is returned before anything is written.
                SelectResponse<InstalledApp> appInfo = await _appmanager.GetInstalledAppAsync(srequest, "Ellano_Platform_Apps_Tags_App_Tags");
                if (appInfo.Result == null)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Tag>.CreateErrorResponse("1", "Tag App not found.");
                }

                TagEntity Oldentity = null;
                long parentId = 0;
                if (obj.TagId == 0)
                {
                    entity = new TagEntity();
                    entity.__IsNewEntity = true;
                    isNew = true;
                }
                else
                {
                    // Oldentity refers to the same object as entity, so the old ParentId is copied
                    // into parentId now, before the assignments below overwrite it. The
                    // parent-change test near the end depends on that snapshot.
                    entity = await _repository.GetAsync<TagEntity>(srequest, obj.TagId);
                    entity.__IsNewEntity = false;
                    Oldentity = entity;
                    parentId = Oldentity.ParentId;
                }

                entity.TagName = obj.TagName;
                entity.TagCategoryId = obj.TagCategoryId;
                entity.IsSystemGenerated = obj.IsSystemGenerated;
                entity.ColorCode = obj.ColorCode;
                entity.ParentId = obj.ParentId;
                entity.TagGroupId = obj.TagGroupId;
                entity.IsRequired = obj.IsRequired;
                entity.IsMultiple = obj.IsMultiple;
                entity.FreezeTag = obj.FreezeTag;
                entity.IsHide = obj.IsHide;
                entity.IsGlobal = obj.IsGlobal;
                // The tenant always comes from the caller's identity, never from obj.
                entity.tenantid = request.Identity.TenantId;
                entity.AppliedFor = obj.AppliedFor;
                entity.RefGuid = obj.RefGuid;
                entity.TagImage = obj.TagImage;
                entity.DisplayText = obj.DisplayText;
                entity.TagShowTypeId = (int)obj.TagShowTypeId;
                entity.DocPropertyId = obj.DocPropertyId;
                // A zero ParentTagCategoryId defaults to the tag's own category.
                entity.ParentTagCategoryId = obj.ParentTagCategoryId == 0 ? obj.TagCategoryId : obj.ParentTagCategoryId;
                // AutoTags is stored as an empty string when it is null, empty or made only of
                // pipes, and unchanged otherwise. For example, || becomes an empty string while
                // a|b stays a|b.
                entity.AutoTags = string.IsNullOrEmpty(!string.IsNullOrEmpty(obj.AutoTags) ? obj.AutoTags.Replace("|", "") : "") ? "" : obj.AutoTags;
                entity.HasChild = obj.HasChild;
                entity.InstalledAppId = appInfo.Result.InstalledAppId;
                entity.Description = obj.Description;

                long parentRootId = 0;
                long tagtypeid = 0;
                // ParentId is a working copy that the climb below overwrites, while obj.ParentId
                // keeps the direct parent for the HasChild update.
                long ParentId = obj.ParentId;
                TagEntity tagEntity = new TagEntity();

                // For a child tag, the loop climbs ancestors until one has ParentId 0 or names
                // itself as parent. parentRootId and tagtypeid are left holding values from that
                // topmost ancestor. For a new tag under 20, where 20's parent is 10 and 10 is a
                // root, the first pass reads 20 and the second reads 10, so the root is 10.
                if (obj.ParentId != 0)
                {
                    bool hasParent;
                    do
                    {
                        SelectResponse<Tag> taginfos = await GetTagAsync(srequest, ParentId);
                        ParentId = taginfos.Result.ParentId;
                        parentRootId = taginfos.Result.TagId;
                        tagtypeid = taginfos.Result.TagTypeId;
                        hasParent = taginfos.Result.ParentId != 0 && taginfos.Result.TagId != taginfos.Result.ParentId;
                    } while (hasParent);

                    // The direct parent is marked HasChild true with a plain update, whether or
                    // not it was already set.
                    Dictionary<string, object> updateParent = new Dictionary<string, object>();
                    updateParent.Add("HasChild", true);
                    Exp parentFilter = Exp.Eq(Tag.Property.TagId.ToString(), obj.ParentId);
                    Update parentUpdateSQL = new Update(tagEntity.__TableName).Values(updateParent).Where(parentFilter);
                    await _repository.ExecuteAsync(request, parentUpdateSQL);
                }

                // A tag without a parent is its own root once it has an id. Its category, show
                // type, required and multiple flags and group are then copied to every tag whose
                // ParentRootId is this tag, so a whole tree shares the root's settings. The id
                // check skips tags not yet saved.
                if (parentRootId == 0 && entity.__Id != 0)
                {
                    parentRootId = entity.__Id;

                    Dictionary<string, object> updateChild = new Dictionary<string, object>();
                    updateChild.Add("TagCategoryId", obj.TagCategoryId);
                    updateChild.Add("TagShowTypeId", (int)obj.TagShowTypeId);
                    updateChild.Add("IsRequired", obj.IsRequired);
                    updateChild.Add("IsMultiple", obj.IsMultiple);
                    updateChild.Add("TagGroupId", obj.TagGroupId);

                    Exp childfilter = Exp.Eq(Tag.Property.ParentRootId.ToString(), entity.__Id);
                    Update updateQuery3 = new Update(tagEntity.__TableName).Values(updateChild).Where(childfilter);
                    await _repository.ExecuteAsync(request, updateQuery3);

                    // The first update only reaches rows whose ParentRootId already names this
                    // tag, so the root itself is also updated by its id.
                    Update updateQuery4 = new Update(tagEntity.__TableName).Values(updateChild).Where(Exp.Eq("tagid", entity.__Id));
                    await _repository.ExecuteAsync(request, updateQuery4);
                }

                // When an existing tag's root changes, raw SQL rewrites ParentRootId. Tags rooted
                // at this tag move to the new root, and so do tags rooted at the old root that are
                // recorded as its descendants. The second statement finds descendants through the
                // current tag-parent rows, so it must run before those rows are rebuilt below.
                if (entity.ParentRootId != parentRootId && entity.__Id != 0)
                {
                    IDbContext _dbContext = DependencyConfig.Resolve<IDbContext>();
                    // These statements run as text through IDbContext on the connection from
                    // GetConnection, not through _repository.
                    ConnectionInfo connection = base.GetConnection(request);

                    // For example, root 20 moved under root 10 gets parentRootId 10, and every tag
                    // whose parentrootid was 20 is switched to 10.
                    string sql = "update ellanocmn_tags set parentrootid=" + parentRootId.ToString() + " where parentrootid=" + entity.__Id.ToString();
                    await _dbContext.ExecuteAsync(connection, sql, InstructionType.Text, null);

                    // For example, tag 25 under old root 5 is moved under root 10. Its recorded
                    // descendants whose parentrootid is 5 are switched to 10.
                    string sql2 = "update ellanocmn_tags set parentrootid=" + parentRootId.ToString() + " where parentrootid=" + entity.ParentRootId.ToString() + " and tagid in (select tagid from ellanocmn_tagparents where parentid=" + entity.__Id.ToString() + ") ";
                    await _dbContext.ExecuteAsync(connection, sql2, InstructionType.Text, null);
                }

                entity.ParentRootId = parentRootId;
                // Type 2 is inherited only when the topmost ancestor has type 2. Roots and every
                // other case store 1.
                entity.TagTypeId = tagtypeid == 2 ? 2 : 1;

                ActionResponse<TagEntity> entityResult = await _repository.SaveAsync(request, entity);
                entity = entityResult.Result;

                Tag taginfo = new Tag();
                // The saved tag is read back to return the query's view of it, including joined
                // fields. If that finds nothing, a bare Tag carrying only the new id is returned.
                SelectResponse<Tag> tagdata = await GetTagAsync(srequest, entity.__Id);
                if (tagdata.Result != null)
                    taginfo = tagdata.Result;
                else
                    taginfo.TagId = entity.__Id;

                long tagid = Convert.ToInt64(entity.__Id);
                // A changed parent replaces the tag's own ancestor rows and then rebuilds them for
                // each child in the category, recursively. A new tag only needs its own ancestor
                // rows. Both run after SaveAsync, so the tag already has its id.
                if (Oldentity != null && parentId != obj.ParentId)
                {
                    await DeleteTagParentAsync(request, tagid);
                    await ReconfigureTagParentsAsync(request, entity, entity.ParentId);
                    await ReconfigureTagChildrenAsync(request, entity, obj.TagCategoryId);
                }

                if (isNew)
                    await ReconfigureTagParentsAsync(request, entity, entity.ParentId);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                return ActionResponse<Tag>.CreateSuccessResponse("Tag Saved Successfully", taginfo);
            }
        }

        /// <summary>
        /// To Delete Tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>Delete Success Response</returns>
        [ActionMethod(ApiName = "delete tag", AppName = "platform", Description = "deleting tag", UniqueName = "ellano_platform_forms_deletetagsbytagid", MethodName = "deletetag", ModuleName = "forms", PackageName = "ellano", ParamName1 = "tagid")]
        public async Task<ActionResponse<Tag>> DeleteTagAsync(ActionRequest request, long TagId)
        {
            // Deletes a tag only when it has no child tags and no tag items; otherwise it returns
            // code 417 naming the reason. On success it also removes the tag's ancestor rows and
            // clears HasChild on the parent when no siblings remain.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction);
                srequest.Identity = request.Identity;
                TagEntity tagEntity = new TagEntity();

                SelectResponse<List<Tag>> isParentTag = await GetTagsByParentIdAsync(srequest, TagId);
                if (isParentTag.Result.Count == 0)
                {
                    SelectResponse<Tag> getTagData = await GetTagAsync(srequest, TagId);
                    Tag tagInfo = getTagData.Result;

                    // Tag items attach tags to records, so a tag still attached anywhere is
                    // refused, and the message names its category.
                    SelectResponse<List<TagItem>> hasTagItems = await GetTagItemsByTagIdAsync(srequest, TagId);
                    if (hasTagItems.Result.Count == 0)
                    {
                        // TagId is a long, so this reaches the list overload of GetTagParentAsync
                        // and returns all ancestor rows of the tag, not a single row.
                        SelectResponse<List<TagParent>> getTagParents = await GetTagParentAsync(srequest, TagId);
                        List<TagParent> tagparents = getTagParents.Result;
                        foreach (TagParent tagparent in tagparents)
                            await _repository.DeleteAsync<TagParentEntity>(request, tagparent.TagParentId);

                        await _repository.DeleteAsync<TagEntity>(request, TagId);

                        // The parent's remaining children are counted after the delete, so a count
                        // of zero means the deleted tag was its last child.
                        SelectResponse<List<Tag>> tagParentChildList = await GetTagsByParentIdAsync(srequest, tagInfo.ParentId);
                        if (tagParentChildList.Result.Count == 0)
                        {
                            Dictionary<string, object> updateParent = new Dictionary<string, object>();
                            updateParent.Add("HasChild", false);
                            Exp parentFilter = Exp.Eq(Tag.Property.TagId.ToString(), tagInfo.ParentId);
                            Update parentUpdateSQL = new Update(tagEntity.__TableName).Values(updateParent).Where(parentFilter);
                            await _repository.ExecuteAsync(request, parentUpdateSQL);
                        }
                    }
                    else
                    {
                        return ActionResponse<Tag>.CreateErrorResponse("417", "Tag is used in " + tagInfo.CategoryName + " TagCategory");
                    }
                }
                else
                {
                    return ActionResponse<Tag>.CreateErrorResponse("417", "Remove Child Tags.");
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<Tag>.CreateSuccessResponse("Tag Deleted Successfully.", null);
        }

        /// <summary>
        /// To Delete all child tags of a tag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>Delete Success Response</returns>
        public async Task<ActionResponse<Tag>> DeleteChildTagsAsync(ActionRequest request, long TagId)
        {
            // Removes every descendant of TagId depth first but keeps TagId itself and its
            // HasChild flag. For each direct child it deletes the tag-parent rows where the child
            // is either the tag or the ancestor, deletes the child, then recurses with the child's
            // id. Nested calls commit only when StartedLocal is true.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction);
                srequest.Identity = request.Identity;
                // Filter(null) clears the request before each query, so conditions from one lookup
                // do not leak into the next.
                srequest.Filter(null);

                Exp exp = Exp.Eq(Tag.Property.ParentId.ToString(), TagId);
                srequest.Filter(exp);
                SelectResponse<List<Tag>> tags = await base.GetListAsync<Tag>(srequest);

                foreach (Tag tag in tags.Result)
                {
                    srequest.Filter(null);
                    Exp expTagParent = Exp.Or(Exp.Eq(TagParent.Property.TagId.ToString(), tag.TagId), Exp.Eq(TagParent.Property.ParentId.ToString(), tag.TagId));
                    srequest.Filter(expTagParent);

                    SelectResponse<List<TagParent>> getTagParents = await base.GetListAsync<TagParent>(srequest);
                    List<TagParent> tagparents = getTagParents.Result;
                    foreach (TagParent tagparent in tagparents)
                        await _repository.DeleteAsync<TagParentEntity>(request, tagparent.TagParentId);

                    await _repository.DeleteAsync<TagEntity>(request, tag.TagId);
                    // The child is deleted before recursing. Its own children are still found
                    // afterwards, because they keep ParentId equal to its id.
                    await DeleteChildTagsAsync(request, tag.TagId);
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<Tag>.CreateSuccessResponse("Deleted Successfully.", null);
        }
        #endregion
        #endregion

        #region GroupWiseTag
        /// <summary>
        /// To Save GroupWiseTag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagGroupId"></param>
        /// <param name="MasterId"></param>
        /// <returns>Save Success Response</returns>
        public async Task<ActionResponse<GroupWiseTag>> SaveGroupWiseTagAsync(ActionRequest request, long TagGroupId, long MasterId)
        {
            // Ensures a group-wise row exists for MasterId as RefId and TagGroupId. A new row is
            // created when none matches, and a matching row is loaded and saved again with the
            // same values. Any exception becomes an error response with code 417, and success
            // carries no result.
            try
            {
                ActionResponse<GroupWiseTag> msg = new ActionResponse<GroupWiseTag>();
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    var srequest = SelectRequest.FromRequest(request);
                    Exp exp = srequest.Filter();
                    Exp filter = exp & Exp.And(Exp.Eq(GroupWiseTag.Property.RefId.ToString(), MasterId), Exp.Eq(GroupWiseTag.Property.TagGroupId.ToString(), TagGroupId));
                    srequest.Filter(filter);

                    SelectResponse<GroupWiseTag> GroupWiseTagInfo = await base.GetSingleAsync<GroupWiseTag>(srequest);
                    GroupWiseTagEntity groupWiseTagEntity;
                    if (GroupWiseTagInfo.Result == null)
                    {
                        groupWiseTagEntity = new GroupWiseTagEntity();
                        groupWiseTagEntity.__IsNewEntity = true;
                    }
                    else
                    {
                        groupWiseTagEntity = await _repository.GetAsync<GroupWiseTagEntity>(srequest, GroupWiseTagInfo.Result.GroupWiseTagId);
                        groupWiseTagEntity.__IsNewEntity = false;
                    }

                    groupWiseTagEntity.RefId = MasterId;
                    groupWiseTagEntity.TagGroupId = TagGroupId;
                    await _repository.SaveAsync(request, groupWiseTagEntity);

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    msg.Message = "GroupWiseTag Saved Successfully";
                    return ActionResponse<GroupWiseTag>.CreateSuccessResponse(msg.Message, null);
                }
            }
            catch (Exception ex)
            {
                return ActionResponse<GroupWiseTag>.CreateErrorResponse("417", ex.Message);
            }
        }

        /// <summary>
        /// To Get GroupWiseTags by refid and taggroupid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="RefId"></param>
        /// <param name="TagGroupId"></param>
        /// <returns>list of groupwise tags</returns>
        public async Task<SelectResponse<List<GroupWiseTag>>> GetGroupWiseTagByRefidandTaggroupidAsync(SelectRequest request, long RefId, long TagGroupId)
        {
            // Returns every group-wise row for the pair as a list, unlike GetTagsByRefIdAsync,
            // which reads a single row for the same pair.
            Exp exp = request.Filter();
            exp &= Exp.Eq(GroupWiseTag.Property.RefId.ToString(), RefId);
            exp &= Exp.Eq(GroupWiseTag.Property.TagGroupId.ToString(), TagGroupId);
            request.Filter(exp);

            return await base.GetListAsync<GroupWiseTag>(request);
        }

        /// <summary>
        /// To Get GroupWiseTags by refid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="RefId"></param>
        /// <returns>list of groupwise tags</returns>
        [SelectMethod(ApiName = "get Group tags by contactid", AppName = "platform", Description = "get groupwise tags  by contactid", UniqueName = "ellano_platform_forms_getgroupwisetag_by_contactid", MethodName = "getgroupwisetag", ModuleName = "forms", PackageName = "ellano", ParamName1 = "refid")]
        public async Task<SelectResponse<List<GroupWiseTag>>> GetGroupWiseTagAsync(SelectRequest request, long RefId)
        {
            // Callers pass either a record id or a user id as RefId. BindTagControlDataAsync uses
            // a record, while the current-user methods read a user's group assignments this way.
            Exp exp = request.Filter();
            exp &= Exp.Eq(GroupWiseTag.Property.RefId.ToString(), RefId);
            request.Filter(exp);

            return await base.GetListAsync<GroupWiseTag>(request);
        }

        /// <summary>
        /// To Get TagCollection by id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagCollectionId"></param>
        /// <returns>single tagcollection</returns>
        public async Task<SelectResponse<TagCollection>> GetTagCollectionAsync(SelectRequest request, long TagCollectionId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(TagCollection.Property.TagCollectionId.ToString(), TagCollectionId);
            request.Filter(exp);

            return await base.GetSingleAsync<TagCollection>(request);
        }

        /// <summary>
        /// To Delete GroupWiseTag
        /// </summary>
        /// <param name="request"></param>
        /// <param name="GroupWiseTagId"></param>
        /// <returns>Delete Success Response</returns>
        public async Task<ActionResponse<GroupWiseTag>> DeleteGroupWiseTagAsync(ActionRequest request, long GroupWiseTagId)
        {
            // On failure the transaction is rolled back only if it was opened here, and the
            // message is returned with code 1.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    await _repository.DeleteAsync<GroupWiseTagEntity>(request, GroupWiseTagId);

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<GroupWiseTag>.CreateSuccessResponse("GroupWiseTag Deleted Successfully", null);
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<GroupWiseTag>.CreateErrorResponse("1", "Error : " + ex.Message);
                }
            }
        }
        #endregion

        #region PortabilityProvider
        /// <summary>
        /// To Build the export request of a tag category with its tags
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="TagCategoryId"></param>
        /// <returns>tag category request</returns>
        public async Task<Providers.TagCategory> BuildTagCategoryRequestAsync(SelectRequest srequest, long TagCategoryId)
        {
            // Exports a category by names and keys instead of ids. Each tag carries its group
            // name, its parent's name and the category's UniqueKey, which ImportTagAsync resolves
            // back to ids. The category must exist, since its fields are read directly. When a
            // group or parent lookup finds nothing, that name is null.
            SelectResponse<TagCategory> tagCategoryinfo = await GetTagCategoryAsync(srequest, TagCategoryId);
            Providers.TagCategory tagcategoryReq = new Providers.TagCategory
            {
                CategoryName = tagCategoryinfo.Result.CategoryName,
                DisableGroups = tagCategoryinfo.Result.DisableGroups,
                UniqueKey = tagCategoryinfo.Result.UniqueKey
            };

            SelectResponse<List<Tag>> taginfo = await GetTagsByTagCategoryIdAsync(srequest, TagCategoryId);
            List<Providers.Tag> tagList = new List<Providers.Tag>();
            if (taginfo.Result.Count > 0)
            {
                foreach (Tag tag in taginfo.Result)
                {
                    // Two lookups run per tag, so the export costs two extra queries for every tag
                    // in the category.
                    SelectResponse<TagGroup> taggroupinfo = await GetTagGroupAsync(srequest, tag.TagGroupId);
                    SelectResponse<Tag> parenttaginfo = await GetTagAsync(srequest, tag.ParentId);
                    Providers.Tag tagReq = new Providers.Tag
                    {
                        TagName = tag.TagName,
                        TagCategoryUniqueId = tagCategoryinfo.Result.UniqueKey,
                        IsMultiple = tag.IsMultiple,
                        IsRequired = tag.IsRequired,
                        TagGroupName = taggroupinfo.Result == null ? null : taggroupinfo.Result.GroupName,
                        TagShowTypeId = tag.TagShowTypeId,
                        ParentTagName = parenttaginfo.Result == null ? null : parenttaginfo.Result.TagName,
                        IsSystemGenerated = tag.IsSystemGenerated,
                        ColorCode = tag.ColorCode,
                        IsGlobal = tag.IsGlobal,
                        AppliedFor = tag.AppliedFor,
                        RefGuid = tag.RefGuid,
                        TagImage = tag.TagImage
                    };
                    tagList.Add(tagReq);
                }
            }
            tagcategoryReq.TagRequest = tagList;
            return tagcategoryReq;
        }

        /// <summary>
        /// To Import a tag category with its tags
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>saved tag category</returns>
        public async Task<ActionResponse<TagCategory>> ImportTagAsync(ActionRequest request, Providers.TagCategory obj)
        {
            // Imports a category and its tags. The category is matched by UniqueKey and created or
            // updated. Each tag is skipped when its group name is unknown, matched to an existing
            // tag by name, and linked to its parent by name. Parents must come before children in
            // TagRequest, because the parent lookup only finds tags already saved.
            var srequest = SelectRequest.FromRequest(request);
            SelectResponse<TagCategory> tagcategoryinfo = await GetTagCategoryAsync(srequest, obj.UniqueKey);
            Requests.TagCategory tagcatReq = new Requests.TagCategory
            {
                TagCategoryId = tagcategoryinfo.Result == null ? 0 : tagcategoryinfo.Result.TagCategoryId,
                CategoryName = obj.CategoryName,
                DisableGroups = obj.DisableGroups,
                UniqueKey = obj.UniqueKey
            };
            // The category is saved first so its id can be stamped on every imported tag.
            ActionResponse<TagCategory> tagcategoryresult = await SaveTagCategoryDetailsAsync(request, tagcatReq);

            foreach (Providers.Tag tag in obj.TagRequest)
            {
                SelectResponse<TagGroup> taggroupinfo = await GetTagGroupAsync(srequest, tag.TagGroupName);
                if (taggroupinfo.Result != null)
                {
                    SelectResponse<Tag> taginfo = await GetTagAsync(srequest, tag.TagName);
                    SelectResponse<Tag> parenttaginfo = new SelectResponse<Tag>();
                    if (!string.IsNullOrEmpty(tag.ParentTagName))
                        parenttaginfo = await GetTagAsync(srequest, tag.ParentTagName);

                    Requests.Tag tagReq = new Requests.Tag();
                    tagReq.TagId = taginfo.Result == null ? 0 : taginfo.Result.TagId;
                    tagReq.TagName = tag.TagName;
                    tagReq.ParentId = parenttaginfo.Result == null ? 0 : parenttaginfo.Result.TagId;
                    tagReq.ParentTagName = parenttaginfo.Result == null ? null : parenttaginfo.Result.TagName;
                    tagReq.TagCategoryId = tagcategoryresult.Result.TagCategoryId;
                    tagReq.IsSystemGenerated = tag.IsSystemGenerated;
                    tagReq.ColorCode = tag.ColorCode;
                    tagReq.TagGroupId = taggroupinfo.Result.TagGroupId;
                    tagReq.IsRequired = tag.IsRequired;
                    tagReq.IsMultiple = tag.IsMultiple;
                    tagReq.AppliedFor = tag.AppliedFor;
                    tagReq.IsGlobal = tag.IsGlobal;
                    tagReq.TagImage = tag.TagImage;
                    // Enum.Parse receives the numeric value as text, so it maps the number
                    // straight to the enum member; the last argument makes the parse ignore case.
                    tagReq.TagShowTypeId = (TagShowType)Enum.Parse(typeof(TagShowType), tag.TagShowTypeId.ToString(), true);
                    tagReq.TagTypeId = (TagType)Enum.Parse(typeof(TagType), tag.TagTypeId.ToString(), true);
                    tagReq.AutoTags = tag.AutoTags;

                    // The save result of each tag is not checked, so one failing tag does not stop
                    // the rest.
                    await SaveTagAsync(request, tagReq);
                }
            }
            return tagcategoryresult;
        }

        /// <summary>
        /// To Save a tag coming from the portability provider
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>saved tag</returns>
        public async Task<ActionResponse<Tag>> SaveTagByPortabilityProviderAsync(ActionRequest request, Requests.Tag obj)
        {
            // Creates or updates a tag found by name within its group and category, computing
            // root, type and ancestor rows much like SaveTagAsync. Unlike SaveTagAsync, it runs no
            // validation and does not store the installed app, display text, description, hide or
            // freeze flags. It also does not flag the parent HasChild and does not rewrite
            // descendants' roots with raw SQL.
            bool isNew = false;
            TagEntity entity;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction);
                srequest.Identity = request.Identity;

                TagEntity Oldentity = null;
                long parentId = 0;

                // Group and category are set on the request first, so the name lookup below only
                // matches a tag in that group and category.
                Exp exp = Exp.And(Exp.Eq(Tag.Property.TagGroupId.ToString(), obj.TagGroupId), Exp.Eq(Tag.Property.TagCategoryId.ToString(), obj.TagCategoryId));
                srequest.Filter(exp);
                SelectResponse<Tag> getTags = await GetTagAsync(srequest, obj.TagName);
                Tag tagInfo = getTags.Result;

                if (tagInfo == null)
                {
                    entity = new TagEntity();
                    entity.__IsNewEntity = true;
                    isNew = true;
                }
                else
                {
                    entity = await _repository.GetAsync<TagEntity>(srequest, tagInfo.TagId);
                    entity.__IsNewEntity = false;
                    Oldentity = entity;
                    // As in SaveTagAsync, the old ParentId is captured before the shared entity
                    // object is overwritten.
                    parentId = Oldentity.ParentId;
                    await GetTagAsync(srequest, tagInfo.TagId);
                }

                entity.TagName = obj.TagName;
                entity.TagCategoryId = obj.TagCategoryId;
                entity.IsSystemGenerated = obj.IsSystemGenerated;
                entity.ColorCode = obj.ColorCode;
                entity.ParentId = obj.ParentId;
                entity.TagGroupId = obj.TagGroupId;
                entity.IsRequired = obj.IsRequired;
                entity.IsMultiple = obj.IsMultiple;
                entity.IsGlobal = obj.IsGlobal;
                entity.tenantid = request.Identity.TenantId;
                entity.AppliedFor = obj.AppliedFor;
                entity.RefGuid = obj.RefGuid;
                entity.TagImage = obj.TagImage;
                entity.TagShowTypeId = (int)obj.TagShowTypeId;
                entity.DocPropertyId = obj.DocPropertyId;
                entity.ParentTagCategoryId = obj.ParentTagCategoryId == 0 ? obj.TagCategoryId : obj.ParentTagCategoryId;
                entity.AutoTags = string.IsNullOrEmpty(!string.IsNullOrEmpty(obj.AutoTags) ? obj.AutoTags.Replace("|", "") : "") ? "" : obj.AutoTags;

                long parentRootId = 0;
                long tagtypeid = 0;
                long ParentId = obj.ParentId;
                // Same ancestor climb as in SaveTagAsync: parentRootId and tagtypeid come from the
                // topmost ancestor, and a self-parented tag ends the loop.
                if (obj.ParentId != 0)
                {
                    bool hasParent;
                    do
                    {
                        SelectResponse<Tag> taginfos = await GetTagAsync(srequest, ParentId);
                        ParentId = taginfos.Result.ParentId;
                        parentRootId = taginfos.Result.TagId;
                        tagtypeid = taginfos.Result.TagTypeId;
                        hasParent = taginfos.Result.ParentId != 0 && taginfos.Result.TagId != taginfos.Result.ParentId;
                    } while (hasParent);
                }

                TagEntity tagEntity = new TagEntity();
                // For an existing root, settings are pushed only to tags whose ParentRootId is
                // this tag. The tag itself receives them from the entity fields assigned above.
                if (parentRootId == 0 && entity.__Id != 0)
                {
                    parentRootId = entity.__Id;

                    Dictionary<string, object> updateChild = new Dictionary<string, object>();
                    updateChild.Add("TagCategoryId", obj.TagCategoryId);
                    updateChild.Add("TagShowTypeId", (int)obj.TagShowTypeId);
                    updateChild.Add("IsRequired", obj.IsRequired);
                    updateChild.Add("IsMultiple", obj.IsMultiple);
                    updateChild.Add("TagGroupId", obj.TagGroupId);

                    Exp childfilter = Exp.Eq(Tag.Property.ParentRootId.ToString(), entity.__Id);
                    Update updateQuery3 = new Update(tagEntity.__TableName).Values(updateChild).Where(childfilter);
                    await _repository.ExecuteAsync(request, updateQuery3);
                }

                if (entity.ParentRootId != parentRootId && entity.__Id != 0)
                    entity.ParentRootId = parentRootId;
                else
                    entity.ParentRootId = parentRootId;

                entity.TagTypeId = tagtypeid == 2 ? 2 : 1;

                ActionResponse<TagEntity> entityResult = await _repository.SaveAsync(request, entity);
                entity = entityResult.Result;

                SelectResponse<Tag> taginfo = await GetTagAsync(srequest, entity.__Id);

                long tagid = Convert.ToInt64(entity.__Id);
                // Ancestor rows are rebuilt after the save, on a changed parent or for a new tag,
                // in the same order as in SaveTagAsync.
                if (Oldentity != null && parentId != obj.ParentId)
                {
                    await DeleteTagParentAsync(request, tagid);
                    await ReconfigureTagParentsAsync(request, entity, entity.ParentId);
                    await ReconfigureTagChildrenAsync(request, entity, obj.TagCategoryId);
                }

                if (isNew)
                    await ReconfigureTagParentsAsync(request, entity, entity.ParentId);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                return ActionResponse<Tag>.CreateSuccessResponse("Tag Saved Successfully", taginfo.Result);
            }
        }
        #endregion

        #region TagCategory
        #region SelectAll Methods
        /// <summary>
        /// To Get all tag categories
        /// </summary>
        /// <param name="request"></param>
        /// <returns>list of tag categories</returns>
        [SelectMethod(ApiName = "get tag categories", AppName = "platform", Description = "get all tag categories", UniqueName = "ellano_platform_forms_gettagcategories", MethodName = "tagcategories", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<TagCategory>>> GetTagCategoriesAsync(SelectRequest request)
        {
            // Adds no condition of its own and returns whatever the request's filter, sorting and
            // paging select.
            return await base.GetListAsync<TagCategory>(request);
        }

        /// <summary>
        /// To Get tag categories by uniqueids
        /// </summary>
        /// <param name="request"></param>
        /// <param name="uniqueIds"></param>
        /// <returns>list of tag categories</returns>
        [SelectMethod(ApiName = "get tagscategory by uniqueids", AppName = "platform", Description = "get tagscategory by uniqueids", UniqueName = "ellano_platform_forms_gettagbyuniqueids", MethodName = "gettagcategorybyuniqueids", ModuleName = "forms", PackageName = "ellano", ParamName1 = "uniqueids")]
        public async Task<SelectResponse<List<TagCategory>>> GetTagCategoryByUniqueIdsAsync(SelectRequest request, string uniqueIds)
        {
            // uniqueIds is pipe-separated, and each segment is matched against UniqueKey.
            string[] uniqueIdCollection = uniqueIds.Split('|');
            Exp exp = request.Filter();
            exp = exp & Exp.In(TagCategory.Property.UniqueKey.ToString(), uniqueIdCollection);
            request.Filter(exp);

            return await base.GetListAsync<TagCategory>(request);
        }
        #endregion

        #region SelectSingle Methods
        /// <summary>
        /// To Get tag category by name
        /// </summary>
        /// <param name="request"></param>
        /// <param name="CategoryName"></param>
        /// <returns>single tag category</returns>
        [SelectMethod(ApiName = "get tagscategory by categoryname", ParamName1 = "categoryname", AppName = "platform", Description = "get tagscategory by categoryname", UniqueName = "ellano_platform_forms_gettagcategorybycategoryname", MethodName = "gettagcategorybyname", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<TagCategory>> GetTagCategoryByNameAsync(SelectRequest request, string CategoryName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(TagCategory.Property.CategoryName.ToString(), CategoryName);
            request.Filter(exp);

            return await base.GetSingleAsync<TagCategory>(request);
        }

        /// <summary>
        /// To Get tag category by id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="Id"></param>
        /// <returns>single tag category</returns>
        public async Task<SelectResponse<TagCategory>> GetTagCategoryAsync(SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(TagCategory.Property.TagCategoryId.ToString(), Id);
            request.Filter(exp);

            return await base.GetSingleAsync<TagCategory>(request);
        }

        /// <summary>
        /// To Get tag category by uniqueid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="UniqueId"></param>
        /// <returns>single tag category</returns>
        [SelectMethod(ApiName = "get tagscategory by uniqueid", AppName = "platform", Description = "get tagscategory by uniqueid", UniqueName = "ellano_platform_forms_gettagbyuniqueid", MethodName = "gettagcategorybyuniqueid", ModuleName = "forms", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<TagCategory>> GetTagCategoryAsync(SelectRequest request, string UniqueId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(TagCategory.Property.UniqueKey.ToString(), UniqueId);
            request.Filter(exp);

            return await base.GetSingleAsync<TagCategory>(request);
        }
        #endregion

        #region Action Methods
        /// <summary>
        /// To Save tag category details
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>saved tag category</returns>
        [ActionMethod(ApiName = "Save TagCategoryDetails", AppName = "platform", Description = "Save TagCategoryDetails", UniqueName = "ellano_platform_Tags_SaveTagCategoryDetails", MethodName = "SaveTagCategoryDetails", ModuleName = "tag", PackageName = "ellano")]
        public async Task<ActionResponse<TagCategory>> SaveTagCategoryDetailsAsync(ActionRequest request, Requests.TagCategory obj)
        {
            // Creates or updates a category. UniqueKey falls back to CategoryName when not
            // supplied, so a new category named Colors gets the key Colors. The category is read
            // back after the commit and returned.
            TagCategoryEntity entity;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                string uniqueKey = obj.UniqueKey == null ? obj.CategoryName : obj.UniqueKey.ToString();

                if (obj.TagCategoryId == 0)
                {
                    entity = new TagCategoryEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    // The filter is cleared before loading, so conditions already on the request
                    // cannot keep the entity from being found.
                    srequest.Filter(null);
                    entity = await _repository.GetAsync<TagCategoryEntity>(srequest, obj.TagCategoryId);
                    entity.__IsNewEntity = false;
                }

                entity.CategoryName = obj.CategoryName;
                entity.UniqueKey = uniqueKey;
                await _repository.SaveAsync(request, entity);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                SelectResponse<TagCategory> info = await GetTagCategoryAsync(srequest, entity.__Id);
                return ActionResponse<TagCategory>.CreateSuccessResponse("Tags Saved Successfully", info.Result);
            }
        }

        /// <summary>
        /// To Update tag category
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>installed app</returns>
        [ActionMethod(ApiName = "Save UpdateTagCategory", AppName = "platform", Description = "Save UpdateTagCategory", UniqueName = "ellano_platform_Tags_UpdateTagCategory", MethodName = "UpdateTagCategory", ModuleName = "tag", PackageName = "ellano")]
        public async Task<ActionResponse<InstalledApp>> UpdateTagCategoryAsync(ActionRequest request, Apps.Requests.InstalledApp obj)
        {
            // Switches off permission checks on the action request inside a transaction that
            // commits when opened here. It then returns the installed app the app manager finds
            // for id 0. DisablePermissionCheck stays set on the caller's request after returning.
            SelectRequest rrequest = new SelectRequest(request.Transaction);
            rrequest.Identity = request.Identity;
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                request.DisablePermissionCheck = true;

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                SelectResponse<InstalledApp> info = await appManager.GetInstalledAppAsync(rrequest, 0L);
                return ActionResponse<InstalledApp>.CreateSuccessResponse("TagCategory saved successfully", info.Result);
            }
        }

        /// <summary>
        /// To Get tag groups with their tag trees by tag setting type
        /// </summary>
        /// <param name="arequest"></param>
        /// <param name="tagReq"></param>
        /// <returns>list of tag groups</returns>
        [ActionMethod(ApiName = "get tags by tagtypeid", AppName = "platform", Description = "get tags by tagtypeid", UniqueName = "ellano_platform_forms_gettagsbytagtypeid", MethodName = "gettagsbytagtypeid", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<List<TagGroup>>> GetTagsByTagTypeIdAsync(ActionRequest arequest, Requests.Tag tagReq)
        {
            // Builds tag trees for a tag setting. With TagSettingTypeId 1 it returns a single
            // TagGroup whose only set field is TagList, holding the user's root tags of
            // TagCategoryId. Otherwise it returns one entry per tag group the user may see, each
            // holding the roots of the requested categories in that group. Each root gets its leaf
            // descendants as _children, and roots without leaves are dropped.
            try
            {
                var srequest = SelectRequest.FromRequest(arequest);
                List<TagGroup> tagGroupInfo = new List<TagGroup>();
                List<Tag> tagInfo = new List<Tag>();
                int tagTypeId = tagReq.TagSettingTypeId;

                if (tagTypeId == 1)
                {
                    SelectResponse<List<Tag>> parentTagsInfo = await GetCurrentUserTagsByCategoryIdAsync(srequest, tagReq.TagCategoryId, tagReq.TagGroupIds);
                    tagInfo = parentTagsInfo.Result;
                    if (parentTagsInfo == null || parentTagsInfo.Status == ResponseStatus.Error)
                        return ActionResponse<List<TagGroup>>.CreateErrorResponse("1", "Error : parent is null");

                    if (tagInfo != null)
                    {
                        foreach (Tag parenttag in tagInfo)
                        {
                            // The four-argument GetTagAsync returns leaves below the root, in the
                            // root's own group and category, at any depth.
                            SelectResponse<List<Tag>> childTagInfo = await GetTagAsync(srequest, parenttag.TagId, parenttag.TagGroupId, parenttag.TagCategoryId);
                            if (childTagInfo == null || childTagInfo.Status == ResponseStatus.Error)
                                return ActionResponse<List<TagGroup>>.CreateErrorResponse("1", "Error : child is null");

                            parenttag._children = childTagInfo.Result;
                        }
                        // Roots with no leaf descendants are removed, so every root returned has
                        // at least one child.
                        tagInfo = tagInfo.FindAll(x => x._children.Count > 0);
                        TagGroup tagGroupObj = new TagGroup { TagList = tagInfo };
                        tagGroupInfo.Add(tagGroupObj);
                    }
                }
                else
                {
                    // Group visibility follows GetTagGroupsByCurrentUserAsync, with
                    // tagReq.TagGroupIds as the requested comma list.
                    SelectResponse<List<TagGroup>> tagGroupResult = await GetTagGroupsByCurrentUserAsync(srequest, tagReq.TagGroupIds);
                    tagGroupInfo = tagGroupResult.Result;
                    if (tagGroupInfo != null)
                    {
                        foreach (TagGroup tagGroup in tagGroupInfo)
                        {
                            // When TagCategoryIds is empty, the single TagCategoryId is written
                            // into the request object, so later groups and the caller see that
                            // value too.
                            if (string.IsNullOrEmpty(tagReq.TagCategoryIds))
                                tagReq.TagCategoryIds = tagReq.TagCategoryId.ToString();

                            // A null response from GetTagParentsByCategoryIdAsync, which it
                            // returns on exception, ends the method with an error.
                            SelectResponse<List<Tag>> parentTagsInfo = await GetTagParentsByCategoryIdAsync(srequest, tagReq.TagCategoryIds, tagGroup.TagGroupId);
                            if (parentTagsInfo == null || parentTagsInfo.Status == ResponseStatus.Error)
                                return ActionResponse<List<TagGroup>>.CreateErrorResponse("1", "Error : parent is null");

                            if (tagInfo != null)
                            {
                                tagInfo = parentTagsInfo.Result;
                                foreach (Tag parenttag in tagInfo)
                                {
                                    SelectResponse<List<Tag>> childTagInfo = await GetTagAsync(srequest, parenttag.TagId, parenttag.TagGroupId, parenttag.TagCategoryId);
                                    if (childTagInfo == null || childTagInfo.Status == ResponseStatus.Error)
                                        return ActionResponse<List<TagGroup>>.CreateErrorResponse("1", "Error : child is null");

                                    parenttag._children = childTagInfo.Result;
                                }
                                tagInfo = tagInfo.FindAll(x => x._children.Count > 0);
                                tagGroup.TagList = tagInfo;
                            }
                        }
                    }
                }
                return ActionResponse<List<TagGroup>>.CreateSuccessResponse("TagGroups Info Returned Successfully.", tagGroupInfo);
            }
            catch (Exception ex)
            {
                // Any exception, including a failed id conversion, becomes an error response with
                // code 1.
                return ActionResponse<List<TagGroup>>.CreateErrorResponse("1", "Error : " + ex.Message);
            }
        }
        #endregion
        #endregion

        #region Tag Group
        #region SelectGridView Methods
        /// <summary>
        /// To Get TagGroups of the current user
        /// </summary>
        /// <param name="request"></param>
        /// <param name="filterTagGroupIds"></param>
        /// <returns>list of taggroups</returns>
        [SelectMethod(ApiName = "get taggroups for current user", AppName = "platform", Description = "get the list of all taggroups for current user", UniqueName = "ellano_platform_tags_gettaggroupsbycurrentuser", MethodName = "gettaggroupsbycurrentuser", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<TagGroup>>> GetTagGroupsByCurrentUserAsync(SelectRequest request, string filterTagGroupIds)
        {
            // Lists active tag groups (StatusId 1) visible to the user. Admins see all groups,
            // narrowed by filterTagGroupIds when given. Other signed-in users see their assigned
            // groups, or the requested list when it shares at least one id with them. A non-admin
            // with user id 0, or with a null assignment list, gets a response whose Result was
            // never set.
            int statusId = 1;
            long userId = request.Identity.UserId;
            bool isAdmin = request.Identity.IsAdmin;
            SelectResponse<List<TagGroup>> tagGroupInfo = new SelectResponse<List<TagGroup>>();

            Exp exp = Exp.Eq(TagGroup.Property.StatusId.ToString(), statusId);
            string[] filterTagGroupArray = filterTagGroupIds.Split(',');
            List<long> filterTagGroupIdArray = new List<long>();
            if (!string.IsNullOrEmpty(filterTagGroupIds))
                filterTagGroupIdArray = filterTagGroupArray.Select(x => Convert.ToInt64(x)).ToList();

            if (isAdmin)
            {
                if (!string.IsNullOrEmpty(filterTagGroupIds))
                    exp &= Exp.In(Tag.Property.TagGroupId.ToString(), filterTagGroupIdArray);
                // The group conditions are built first, then ANDed after any filter already on the
                // request, or used alone when the request has none.
                exp = request.Filter() == null ? exp : request.Filter() & exp;
                request.Filter(exp);
                tagGroupInfo = await base.GetListAsync<TagGroup>(request);
            }
            else if (userId != 0)
            {
                SelectResponse<List<GroupWiseTag>> groupWiseTags = await GetGroupWiseTagAsync(request, userId);
                List<GroupWiseTag> assignedTagGroups = groupWiseTags.Result;
                if (assignedTagGroups != null)
                {
                    List<long> tagGroupIds = assignedTagGroups.Select(x => x.TagGroupId).ToList();
                    bool isFilterIdExist = false;
                    foreach (long filterId in filterTagGroupIdArray)
                    {
                        int index = tagGroupIds.FindIndex(x => x == filterId);
                        if (index != -1)
                            isFilterIdExist = true;
                    }

                    // This follows the same rule as for current-user tags: one shared id lets the
                    // whole requested list through, and otherwise the assigned groups are used.
                    if (isFilterIdExist)
                        exp &= Exp.In(Tag.Property.TagGroupId.ToString(), filterTagGroupIdArray);
                    else
                        exp &= Exp.In(Tag.Property.TagGroupId.ToString(), tagGroupIds);

                    exp = request.Filter() == null ? exp : request.Filter() & exp;
                    request.Filter(exp);
                    tagGroupInfo = await base.GetListAsync<TagGroup>(request);
                }
            }
            return tagGroupInfo;
        }

        /// <summary>
        /// To Get TagGroups
        /// </summary>
        /// <param name="request"></param>
        /// <returns>list of taggroups with pagination in grid view</returns>
        [SelectMethod(ApiName = "get taggroups", AppName = "platform", Description = "get the list of all taggroups", UniqueName = "ellano_platform_tags_gettaggroups", MethodName = "gettaggroups", ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<TagGroup>>> GetTagGroupsAsync(SelectRequest request)
        {
            // Returns active groups only (StatusId 1), combined with any filter already on the
            // request.
            int StatusId = 1;

            Exp exp = Exp.Eq(TagGroup.Property.StatusId.ToString(), StatusId);
            exp = request.Filter() == null ? exp : request.Filter() & exp;

            request.Filter(exp);

            return await base.GetListAsync<TagGroup>(request);
        }

        /// <summary>
        /// To Get the ids of active TagGroups used by a tag category
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagCategoryId"></param>
        /// <returns>distinct taggroupids</returns>
        public async Task<List<long>> GetTagGroupsAsync(SelectRequest request, long TagCategoryId)
        {
            // Returns the distinct group ids of the category's tags that have StatusId 1. Tags in
            // groups 2, 2 and 5 give 2 and 5.
            Exp exp = request.Filter();
            exp &= Exp.And(Exp.Eq(Tag.Property.TagCategoryId.ToString(), TagCategoryId), Exp.Eq(TagGroup.Property.StatusId.ToString(), 1));
            request.Filter(exp);

            SelectResponse<List<Tag>> data = await base.GetListAsync<Tag>(request);
            IEnumerable<long> res = data.Result.Select(a => a.TagGroupId).Distinct();
            return res.ToList();
        }
        #endregion

        #region SelectSingle Methods
        /// <summary>
        /// To Get TagGroup By TagGroupId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagGroupId"></param>
        /// <returns>single TagGroup</returns>
        public async Task<SelectResponse<TagGroup>> GetTagGroupAsync(SelectRequest request, long TagGroupId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagGroup.Property.TagGroupId.ToString(), TagGroupId);
            request.Filter(exp);

            return await base.GetSingleAsync<TagGroup>(request);
        }

        /// <summary>
        /// To Get TagGroup By TagGroupName
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagGroupName"></param>
        /// <returns>single TagGroup</returns>
        public async Task<SelectResponse<TagGroup>> GetTagGroupAsync(SelectRequest request, string TagGroupName)
        {
            // Exact match on GroupName. SaveTagGroupAsync and ImportTagAsync use it to treat the
            // name as the group's identity.
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagGroup.Property.GroupName.ToString(), TagGroupName);

            request.Filter(exp);

            return await base.GetSingleAsync<TagGroup>(request);
        }

        /// <summary>
        /// To Get Single TagGroup By RemoteId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="RemoteId"></param>
        /// <returns>single Records</returns>
        public async Task<SelectResponse<TagGroup>> GetTagGroupByRemoteId(SelectRequest request, string RemoteId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagGroup.Property.RemoteId.ToString(), RemoteId);

            request.Filter(exp);

            return await base.GetSingleAsync<TagGroup>(request);
        }
        #endregion

        #region Actions Methods
        /// <summary>
        ///  To Save TagGroup
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>Save Success Response</returns>
        public async Task<ActionResponse<TagGroup>> SaveTagGroupAsync(ActionRequest request, Requests.TagGroup obj)
        {
            // Finds a group by name or creates it. Saving an existing name reloads that group and
            // saves it with the same name rather than adding a second group. The saved group is
            // read back and returned.
            TagGroup info = null;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);

                SelectResponse<TagGroup> taggroupinfo = await this.GetTagGroupAsync(srequest, obj.GroupName);
                TagGroupEntity taggroupentity;
                if (taggroupinfo.Result == null)
                {
                    taggroupentity = new TagGroupEntity();
                }
                else
                {
                    taggroupentity = await _repository.GetAsync<TagGroupEntity>(srequest, taggroupinfo.Result.TagGroupId);
                }
                taggroupentity.GroupName = obj.GroupName;


                ActionResponse<TagGroupEntity> tagGroupResult = await _repository.SaveAsync(request, taggroupentity);
                taggroupentity = tagGroupResult.Result;

                SelectResponse<TagGroup> getTagGroup = await this.GetTagGroupAsync(srequest, taggroupentity.__Id);
                info = getTagGroup.Result;

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<TagGroup>.CreateSuccessResponse("TagGroup saved successfully", info);
        }
        #endregion

        #endregion

        #region TagItems
        #region SelectSingle Methods
        /// <summary>
        /// To Get tagitem by tagid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>single tagitem</returns>
        [SelectMethod(ApiName = "get tagitem by tagid", AppName = "platform", Description = "get tagitem by tagid", UniqueName = "ellano_platform_forms_gettagitembytagid", MethodName = "gettagitemtagid", ModuleName = "forms", PackageName = "ellano", ParamName1 = "tagid")]
        public async Task<SelectResponse<TagItem>> GetTagItemTagIdAsync(SelectRequest request, long TagId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagItem.Property.TagId.ToString(), TagId);
            request.Filter(exp);

            return await base.GetSingleAsync<TagItem>(request);
        }

        /// <summary>
        /// To Get select tagitem
        /// </summary>
        /// <param name="request"></param>
        /// <param name="Id"></param>
        /// <returns>single tagitem</returns>
        public async Task<SelectResponse<TagItem>> GetTagItemAsync(SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagItem.Property.TagItemId.ToString(), Id);
            request.Filter(exp);

            return await base.GetSingleAsync<TagItem>(request);
        }

        /// <summary>
        /// To Get select tagitem
        /// </summary>
        /// <param name="request"></param>
        /// <param name="RefId"></param>
        /// <param name="TagId"></param>
        /// <returns>tagitem</returns>
        public async Task<SelectResponse<TagItem>> GetTagItemAsync(SelectRequest request, long RefId, long TagId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.And(Exp.Eq(TagItem.Property.RefId.ToString(), RefId), Exp.Eq(TagItem.Property.TagId.ToString(), TagId));
            request.Filter(exp);

            return await base.GetSingleAsync<TagItem>(request);
        }
        #endregion

        #region SelectAll Methods
        /// <summary>
        /// To GetAll TagItems By TagId and TagCategoryId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <param name="TagCategoryId"></param>
        /// <returns>list of TagItems by tagid and tagcategoryid</returns>
        public async Task<SelectResponse<List<TagItem>>> GetTagItemsAsync(SelectRequest request, long TagId, long TagCategoryId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.And(Exp.Eq(TagItem.Property.TagId.ToString(), TagId), Exp.Eq(TagItem.Property.TagCategoryId.ToString(), TagCategoryId));
            request.Filter(exp);

            return await base.GetListAsync<TagItem>(request);
        }

        /// <summary>
        /// To GetAll TagItems by RefId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="RefId"></param>
        /// <returns>list of tagitem by refid</returns>
        [SelectMethod(ApiName = "get all tags by contactid", AppName = "platform", Description = "get all tags  by contactid", UniqueName = "ellano_platform_forms_getalltags_by_contactid", MethodName = "gettagitemsbyrefid", ModuleName = "forms", PackageName = "ellano", ParamName1 = "refid")]
        public async Task<SelectResponse<List<TagItem>>> GetTagItemsByRefIdAsync(SelectRequest request, long RefId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagItem.Property.RefId.ToString(), RefId);
            request.Filter(exp);

            return await base.GetListAsync<TagItem>(request);
        }

        /// <summary>
        /// To GetAll TagItems by TagId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>list of tagitem by tagid</returns>
        public async Task<SelectResponse<List<TagItem>>> GetTagItemsByTagIdAsync(SelectRequest request, long TagId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagItem.Property.TagId.ToString(), TagId);
            request.Filter(exp);

            return await base.GetListAsync<TagItem>(request);
        }
        #endregion

        #region Action Methods

        /// <summary>
        /// To Save TagItems
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>save tagitem info</returns>
        public async Task<ActionResponse<TagItem>> SaveTagItemAsync(ActionRequest request, Requests.TagItem obj)
        {
            // Attaches a tag to a record, keeping one row per record and tag by reusing an
            // existing row for the pair. When the tag's root is not IsMultiple, other tag items of
            // the record under the same root are deleted, so such a tree holds one tag per record.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction);
                srequest.Identity = request.Identity;
                TagItemEntity entity;
                long tagItemId = 0;

                SelectResponse<TagItem> oldTagItemInfo = await GetTagItemAsync(srequest, obj.RefId, obj.TagId);
                if (oldTagItemInfo.Result != null)
                {
                    tagItemId = oldTagItemInfo.Result.TagItemId;
                }

                if (tagItemId == 0)
                {
                    entity = new TagItemEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<TagItemEntity>(srequest, tagItemId);
                    entity.__IsNewEntity = false;
                }

                entity.TagId = obj.TagId;
                entity.RefGuid = obj.RefGuid;
                entity.RefId = obj.RefId;
                entity.InstalledAppId = obj.InstalledAppId;

                SelectResponse<Tag> info = await GetTagAsync(srequest, entity.TagId);
                // The tag must exist, since its ParentRootId is read directly. That id names the
                // root whose IsMultiple flag decides whether other items are removed.
                SelectResponse<Tag> rootParentInfo = await GetTagAsync(srequest, info.Result.ParentRootId);
                if (rootParentInfo.Result != null && !rootParentInfo.Result.IsMultiple)
                {
                    // For example, root 10 is not multiple and record 7 already holds tag 11 from
                    // that tree. Saving tag 12 for record 7 deletes the item for 11 and saves the
                    // one for 12. The filter replaces the request's previous conditions.
                    Exp exp = Exp.Eq(Tag.Property.ParentRootId.ToString(), info.Result.ParentRootId);
                    exp = exp & Exp.Eq(TagItem.Property.RefId.ToString(), obj.RefId);
                    srequest.Filter(exp);

                    SelectResponse<List<TagItem>> tagitemsRes = await GetListAsync<TagItem>(srequest);
                    List<TagItem> tagitems = tagitemsRes.Result;

                    foreach (TagItem tagitem in tagitems)
                    {
                        // The row being updated is kept. For a new item tagItemId is 0, so every
                        // matching row is removed.
                        if (tagitem.TagItemId != tagItemId)
                        {
                            await _repository.DeleteAsync<TagItemEntity>(request, tagitem.TagItemId);
                        }
                    }
                }

                ActionResponse<TagItemEntity> entityRes = await _repository.SaveAsync(request, entity);
                entity = entityRes.Result;

                // The saved item is read back before the commit. If nothing is found, an empty
                // TagItem is returned.
                SelectResponse<TagItem> Tagiteminfo = await this.GetTagItemAsync(srequest, entity.__Id);
                TagItem sinfo = Tagiteminfo.Result != null ? Tagiteminfo.Result : new TagItem();
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<TagItem>.CreateSuccessResponse("TagItem saved Successfully", sinfo);
            }
        }

        /// <summary>
        ///  To Delete Tagitem
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagItemId"></param>
        /// <returns>Delete Success Response</returns>
        public async Task<ActionResponse<TagItem>> DeleteTagItemAsync(ActionRequest request, long TagItemId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    // On failure the transaction is rolled back only if opened here, and the
                    // message is returned with code 1.
                    await _repository.DeleteAsync<TagItemEntity>(request, TagItemId);

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<TagItem>.CreateSuccessResponse("TagItem Deleted Successfully", null);

                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<TagItem>.CreateErrorResponse("1", "Error : " + ex.Message);
                }

            }
        }
        #endregion

        #endregion

        #region TagParent


        #region SelectSingle Methods

        /// <summary>
        /// To Select TagParent By TagParentId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="Id"></param>
        /// <returns>single tagparent</returns>
        public async Task<SelectResponse<TagParent>> GetTagParentAsync(SelectRequest request, int Id)
        {
            // This overload takes an int and returns one row by TagParentId. The long overload
            // below returns all rows of a tag, so the argument's type decides which one a call
            // reaches.
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagParent.Property.TagParentId.ToString(), Id);

            request.Filter(exp);

            return await base.GetSingleAsync<TagParent>(request);
        }
        #endregion

        #region SelectAll Methods
        /// <summary>
        /// To Select List Of TagParent By TagId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>list of tagparent by tagid</returns>
        public async Task<SelectResponse<List<TagParent>>> GetTagParentAsync(SelectRequest request, long TagId)
        {
            // Returns every ancestor row recorded for the tag, one per ancestor when built by
            // ReconfigureTagParentsAsync.
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagParent.Property.TagId.ToString(), TagId);
            request.Filter(exp);

            return await base.GetListAsync<TagParent>(request);
        }

        #endregion

        #region Action Methods
        /// <summary>
        /// To ReConfigure ParentChild
        /// </summary>
        /// <param name="request"></param>
        /// <param name="tagEntity"></param>
        /// <param name="ParentId"></param>
        /// <returns>Save Success Response</returns>
        private async Task<ActionResponse<TagParent>> ReconfigureTagParentsAsync(ActionRequest request, TagEntity tagEntity, long ParentId)
        {
            // Writes the tag's ancestor rows: one tag-parent row linking the tag to ParentId, then
            // a recursive call with that ancestor's own parent until a parent of 0. The tag must
            // already be saved, since its __Id is stored. For tag 30 under 20 under root 10, the
            // rows (30, 20) and (30, 10) are written.
            if (ParentId != 0)
            {
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    SelectRequest srequest = new SelectRequest(request.Transaction);
                    srequest.Identity = request.Identity;

                    SelectResponse<Tag> parent = await GetTagAsync(srequest, ParentId);
                    if (parent != null)
                    {
                        TagParentEntity entity = new TagParentEntity
                        {
                            TagId = tagEntity.__Id,
                            ParentId = parent.Result.TagId,
                            __Id = 0
                        };

                        // Each call adds a row, so callers clear the tag's old ancestor rows with
                        // DeleteTagParentAsync before rebuilding after a parent change.
                        await _repository.SaveAsync(request, entity);

                        // The climb stops when an ancestor's ParentId equals the tag's own
                        // ParentId, which ends it when the direct parent names itself as parent.
                        if (tagEntity.ParentId!=parent.Result.ParentId)
                        {
                            await ReconfigureTagParentsAsync(request, tagEntity, parent.Result.ParentId);
                        }
                    }

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
            }

            return ActionResponse<TagParent>.CreateSuccessResponse("Saved Successfully", null);
        }

        /// <summary>
        /// To ReConfigureTag Children
        /// </summary>
        /// <param name="request"></param>
        /// <param name="entity"></param>
        /// <param name="CategoryId"></param>
        /// <returns>Save Success Response</returns>
        private async Task<ActionResponse<TagParent>> ReconfigureTagChildrenAsync(ActionRequest request, TagEntity entity, long CategoryId)
        {
            // Rebuilds ancestor rows for every descendant of a tag whose parent changed. It lists
            // direct children in CategoryId from any group, deletes and rewrites each child's
            // ancestor rows, then recurses into the child. Children in other categories are not
            // visited.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction);
                srequest.Identity = request.Identity;

                // Group 0 means any group in the four-argument GetTagsAsync, and the tag's own id
                // as parent gives its direct children.
                SelectResponse<List<Tag>> children = await this.GetTagsAsync(srequest, CategoryId, 0, entity.__Id);

                foreach (Tag child in children.Result)
                {
                    long tagid = Convert.ToInt64(child.TagId);
                    // The child's old ancestor rows are removed first, so the chain written next
                    // holds only its current ancestors.
                    await DeleteTagParentAsync(request, tagid);

                    // A bare TagEntity with only the id and ParentId is enough, because
                    // ReconfigureTagParentsAsync reads only those two.
                    TagEntity tagChild = new TagEntity();
                    tagChild.ParentId = child.ParentId;
                    tagChild.__Id = child.TagId;

                    // A tag listed as its own parent is skipped, which keeps the recursion from
                    // revisiting it.
                    if (tagChild.__Id != tagChild.ParentId)
                    {
                        // The child's own rows are written before its children are processed. Each
                        // level's chain is complete before the next level is rebuilt, although the
                        // chains are built from ParentId lookups and do not read the tag-parent
                        // rows.
                        await ReconfigureTagParentsAsync(request, tagChild, child.ParentId);
                        await ReconfigureTagChildrenAsync(request, tagChild, CategoryId);
                    }
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }

            return ActionResponse<TagParent>.CreateSuccessResponse("Success", null);
        }

        /// <summary>
        /// To Delete Tag Parent
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagId"></param>
        /// <returns>Save Success Response</returns>
        public async Task<ActionResponse<TagParent>> DeleteTagParentAsync(ActionRequest request, long TagId)
        {
            // Deletes every tag-parent row in which the tag is the descendant; rows naming it as
            // ancestor are kept. The TagId condition is set here and added again by
            // GetTagParentAsync, which only repeats it.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);

                Exp exp = srequest.Filter();
                exp = exp & Exp.Eq(TagParent.Property.TagId.ToString(), TagId);
                srequest.Filter(exp);

                SelectResponse<List<TagParent>> tagparents = await GetTagParentAsync(srequest, TagId);

                foreach (TagParent tagparent in tagparents.Result)
                    await _repository.DeleteAsync<TagParentEntity>(request, tagparent.TagParentId);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<TagParent>.CreateSuccessResponse("success", null);
        }

        #endregion

        #endregion

        #region TagSetting
        #region SelectSingle Methods

        /// <summary>
        /// To Select TagSetting By id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="TagSettingId"></param>
        /// <returns>single tagsetting</returns>
        public async Task<SelectResponse<TagSetting>> GetTagSettingAsync(SelectRequest request, long TagSettingId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagSetting.Property.TagSettingId.ToString(), TagSettingId);

            request.Filter(exp);

            return await base.GetSingleAsync<TagSetting>(request);
        }

        /// <summary>
        /// To Select TagSetting By formid
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FormId"></param>
        /// <returns>single tagsetting</returns>
        public async Task<SelectResponse<TagSetting>> GetTagSettingByFormIdAsync(SelectRequest request, long FormId)
        {
            Exp exp = request.Filter();
            exp = exp & Exp.Eq(TagSetting.Property.FormId.ToString(), FormId);

            request.Filter(exp);

            return await base.GetSingleAsync<TagSetting>(request);
        }

        #endregion

        #region Action Methods
        /// <summary>
        /// To Save TagSetting
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns>Save Success Response</returns>
        public async Task<ActionResponse<TagSetting>> SaveTagSettingAsync(ActionRequest request, Requests.TagSetting obj)
        {
            // Creates or updates a tag setting by TagSettingId. An existing setting is loaded with
            // the filter cleared, and the saved setting is read back before the transaction
            // commits.
            TagSetting tagSettingInfo;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = new SelectRequest(request.Transaction);
                srequest.Identity = request.Identity;

                TagSettingEntity TagSettingEntity;
                if (obj.TagSettingId == 0)
                {
                    TagSettingEntity = new TagSettingEntity();
                    TagSettingEntity.__IsNewEntity = true;
                }
                else
                {
                    srequest.Filter(null);
                    TagSettingEntity = await _repository.GetAsync<TagSettingEntity>(srequest, obj.TagSettingId);
                    TagSettingEntity.__IsNewEntity = false;
                }

                TagSettingEntity.TagTypeId = obj.TagTypeId;
                TagSettingEntity.TagCategoryId = obj.TagCategoryId;
                TagSettingEntity.FormId = obj.FormId;
                TagSettingEntity.AppliedApps = obj.AppliedApps;
                TagSettingEntity.IsApplyFilter = obj.IsApplyFilter;

                ActionResponse<TagSettingEntity> tagSettingResult = await _repository.SaveAsync(request, TagSettingEntity);
                TagSettingEntity result = tagSettingResult.Result;

                SelectResponse<TagSetting> getTagSetting = await this.GetTagSettingAsync(srequest, result.__Id);
                tagSettingInfo = getTagSetting.Result;

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

            }
            return ActionResponse<TagSetting>.CreateSuccessResponse("TagSetting saved successfully", tagSettingInfo);
        }
        #endregion

        #endregion
    }
}
