/*
 * Syncs a saved record's tag assignments with the tags submitted in the form's "TagControl" field.
 * ExecuteAsync works out the record's reference id from the document parameters and deserializes
 * the submitted group-wise tags. It loads the group links and tag items already stored for that
 * id, deletes those no longer submitted, and saves the submitted ones. Entries flagged as
 * portability input carry pipe-separated tag names that are resolved by name, and an unknown name
 * ends the call with an error response. On success the request object, with "PkValue" added, is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Common;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using GroupWiseTagInfo = Ellano.Platform.Forms.Infos.GroupWiseTag;
using TagItemInfo = Ellano.Platform.Forms.Infos.TagItem;
using Resources = Ellano.Platform.Common.Resources;

namespace Ellano.Platform.Providers.ActionProviders
{
    /// <summary>
    /// Form action provider registered under the TagItems action key; all its work happens in
    /// ExecuteAsync, and the remaining members only describe it.
    /// </summary>
    internal class TagItemsActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        /// <summary>
        /// Uses the runtime type, so a derived class reports its own assembly-qualified name.
        /// </summary>
        public string ControllerClass => GetType().AssemblyQualifiedName;

        public string FormActionName => "TagItems";

        public string Description => "TagItems ActionProvider";

        public UniqueKey UniqueId => Resources.Actions.TagItems;

        public int ActionType => 2;

        /// <summary>
        /// Every tag lookup shares the one select request built below, while deletes and saves
        /// receive the incoming action request. Reads of the stored state happen before any write,
        /// so later comparisons see the tags as they were before this call.
        /// </summary>
        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            // Built on the action's transaction and identity; reused for every tag, group and
            // category lookup in this method.
            SelectRequest _tagfetchrequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            var tagMgr = DependencyConfig.Resolve<ITagManager>();
            IDictionary<string, dynamic> _reqObj = providerObject.RequestObject;
            // IDictionary.Add rejects a duplicate key rather than overwriting it, so this expects
            // a request object that does not yet hold "PkValue".
            _reqObj.Add("PkValue", providerObject.DefaultPKValue);
            long installedappid = providerObject.InstalledAppId;
            // Dynamic conversion; "DocParameters" must be present and hold a List<DocParameter>.
            List<DocParameter> docParams = _reqObj["DocParameters"];
            var Formreqobj = _reqObj["RequestObj"] as IDictionary<string, object>;
            // Without a "TagControl" entry nothing is read or written, and the method falls
            // through to the success response.
            if (Formreqobj.ContainsKey("TagControl"))
            {
                // Reads the first document parameter's primary-key value and converts it to the
                // type named by Pk_DatatypeUniqueKey. For example, "42" with "System.Int64"
                // becomes the long 42. This requires at least one document parameter.
                dynamic refId = Convert.ChangeType(((IDictionary<string, object>)docParams[0].Parameters)[docParams[0].PrimaryKeyColumn], Type.GetType(docParams[0].Pk_DatatypeUniqueKey));

                // When an organizations document is present and the form request has an
                // "organizationid" key, the reference id switches to the organization. The key is
                // checked in the form request, but the value is read from that document's own
                // parameters.
                var orgdocparam = docParams.Find(x => x.DocType == "galmeliocrm_organizations");
                if (orgdocparam != null)
                {
                    var reqobj = _reqObj["RequestObj"] as IDictionary<string, object>;
                    if (reqobj.ContainsKey("organizationid"))
                    {
                        var orgid = Convert.ToInt64(((IDictionary<string, object>)orgdocparam.Parameters)["organizationid"].ToString());
                        refId = orgid;
                    }
                }
                // Converting to object leaves the value unchanged, so this is the string form of
                // TagControl, expected to be a JSON list of group-wise tags.
                var tagObjData = Convert.ChangeType(Formreqobj["TagControl"].ToString(), typeof(object)).ToString();
                var lstGroupWiseTags = JsonHelper.DeserializeJson<List<GroupWiseTag>>(tagObjData);
                /*Data Fetch for Deletion if not available in Objects*/
                SelectResponse<List<TagItemInfo>> seltagitemres = await tagMgr.GetTagItemsByRefIdAsync(_tagfetchrequest, refId);
                SelectResponse<List<GroupWiseTagInfo>> selgrupwisetagres = await tagMgr.GetGroupWiseTagAsync(_tagfetchrequest, refId);
                var groupWiseTagReqIds = new List<long>();
                var tagReqIds = new List<long>();

                var TagItems = new List<TagItem>();
                // Collects the submitted group ids and flattens all submitted tag items into one
                // list; entries with null TagItems contribute only their group id.
                foreach (var grpWiseTag in lstGroupWiseTags)
                {
                    groupWiseTagReqIds.Add(grpWiseTag.TagGroupId);
                    if (grpWiseTag.TagItems != null) TagItems.AddRange(grpWiseTag.TagItems);
                }

                tagReqIds = TagItems.Select(x => x.TagId).ToList();

                #region GroupWiseTags
                // Only the first entry's portability flag decides whether stale rows are pruned
                // here. For example, with stored groups 5 and 7 and only 5 submitted, the link for
                // 7 is deleted, and any stored tag item whose tag id is not submitted is deleted
                // too.
                if (lstGroupWiseTags.Count > 0)
                {
                    if (lstGroupWiseTags[0].IsPortabilityProvider == false)
                    {
                        var lstExistTagGroups = selgrupwisetagres.Result.Where(x => !groupWiseTagReqIds.Contains(x.TagGroupId)).ToList();
                        foreach (var exisTagGrp in lstExistTagGroups)
                            await tagMgr.DeleteGroupWiseTagAsync(request, exisTagGrp.GroupWiseTagId);

                        var lstExistTags = seltagitemres.Result.Where(x => !tagReqIds.Contains(x.TagId)).ToList();

                        foreach (var exisTag in lstExistTags)
                            await tagMgr.DeleteTagItemAsync(request, exisTag.TagItemId);
                    }
                }
                else
                {
                    // An empty submitted list clears every group link and tag item for the
                    // reference. Convert.ToInt64 means refId must be numeric, and each statement
                    // runs on a connection from GetConnectionAsync.
                    var trans = DependencyConfig.Resolve<IDbContext>();

                    var refIdParam = "delete from EllanoCmn_GroupWiseTags where refid=" + Convert.ToInt64(refId);
                    await trans.ExecuteAsync(GetConnectionAsync(request), refIdParam, InstructionType.Text, null);

                    refIdParam = "delete from EllanoCmn_TagItems where refid=" + Convert.ToInt64(refId);
                    await trans.ExecuteAsync(GetConnectionAsync(request), refIdParam, InstructionType.Text, null);
                }
                #endregion

                // Second pass: every submitted entry is saved, either from its typed TagItems or,
                // for portability entries, by resolving tag names.
                foreach (var grpWiseTag in lstGroupWiseTags)
                {
                    if (!grpWiseTag.IsPortabilityProvider)
                    {
                        var tagItems = grpWiseTag.TagItems;
                        // The group link is saved even when the entry carries no tag items.
                        await tagMgr.SaveGroupWiseTagAsync(request, grpWiseTag.TagGroupId, refId);
                        if (tagItems != null && tagItems.Count > 0)
                        {
                            foreach (var tagItem in tagItems)
                            {
                                // Each item is stamped with the reference id, the installed app
                                // and an empty RefGuid before it is saved.
                                tagItem.RefGuid = "";
                                tagItem.RefId = refId;
                                tagItem.InstalledAppId = installedappid;
                                await tagMgr.SaveTagItemAsync(request, tagItem);
                            }
                            // The first item's tag sets "tagcategoryid" in the form request; with
                            // several entries, the last entry that has items wins.
                            var tagres = await tagMgr.GetTagAsync(_tagfetchrequest, tagItems[0].TagId);
                            Formreqobj["tagcategoryid"] = tagres.Result.TagCategoryId;
                        }
                    }
                    else
                    {
                        // Both lists are recreated for each entry, so the pruning further down
                        // compares stored rows only against this entry's resolved groups and tags.
                        var selectedTags = new List<long>();
                        var selectedTagGroups = new List<long>();
                        // The integration path differs from the other path in three ways. It links
                        // a tag's group only when that group differs from the entry's own group.
                        // It does not skip empty segments before trimming. It reports the trimmed
                        // tag name when a name is not found.
                        if (Formreqobj.ContainsKey("isintegration"))
                        {
                            if (!string.IsNullOrEmpty(grpWiseTag.TagGroupName))
                            {
                                var tryget = await tagMgr.GetTagGroupAsync(_tagfetchrequest, grpWiseTag.TagGroupName);
                                var exisTagGrp = tryget.Result;
                                if (exisTagGrp != null)
                                {
                                    selectedTagGroups.Add(exisTagGrp.TagGroupId);
                                    await tagMgr.SaveGroupWiseTagAsync(request, exisTagGrp.TagGroupId, refId);
                                }
                            }
                            var exsistTagGroupNames = new List<string>();
                            //Check  Tag Group
                            var tagGrpnames = grpWiseTag.TagNames;
                            // Each segment is split at its last hyphen into tag and group. For
                            // example, "Red - Colors|Blue" yields tag "Red" in group "Colors",
                            // then "Blue" with no group, while "Full-Time" yields tag "Full" in
                            // group "Time".
                            foreach (var cTgNames in tagGrpnames.Split('|'))
                            {
                                var sepIndex = cTgNames.LastIndexOf("-");
                                var tagNm = cTgNames.Trim();
                                var tagGrpNm = "";
                                if (sepIndex != -1)
                                {
                                    tagNm = cTgNames.Substring(0, sepIndex).Trim();
                                    tagGrpNm = cTgNames.Substring(sepIndex + 1).Trim();
                                }
                                if (string.IsNullOrEmpty(tagNm)) continue;
                                var TagItemDoc = new TagItem { RefGuid = "" };
                                TagItemDoc.RefId = refId;
                                TagItemDoc.InstalledAppId = installedappid;
                                // When a group name was given, a group-name filter is added to the
                                // shared select request before the lookup by tag name.
                                if (!string.IsNullOrEmpty(tagGrpNm))
                                    _tagfetchrequest.Filter(Exp.Eq(Ellano.Platform.Forms.Infos.Tag.Property.GroupName.ToString(), tagGrpNm));
                                var trytag = await tagMgr.GetTagAsync(_tagfetchrequest, tagNm);
                                var exisTag = trytag.Result;
                                if (exisTag != null)
                                {
                                    // Found tags are saved only while no unknown name has been met
                                    // in this entry; after the first miss, later matches are not
                                    // saved and the entry ends in an error.
                                    if (exsistTagGroupNames.Count == 0)
                                    {
                                        // The entry's own group was already linked above, so only
                                        // a different, explicitly named group gets an extra link.
                                        if (!string.IsNullOrEmpty(tagGrpNm) && tagGrpNm != grpWiseTag.TagGroupName)
                                        {
                                            selectedTagGroups.Add(exisTag.TagGroupId);
                                            await tagMgr.SaveGroupWiseTagAsync(request, exisTag.TagGroupId, refId);
                                        }
                                        TagItemDoc.TagId = exisTag.TagId;
                                        selectedTags.Add(exisTag.TagId);
                                        TagItemDoc.TagNames = "";
                                        await tagMgr.SaveTagItemAsync(request, TagItemDoc);
                                    }
                                }
                                else
                                {
                                    // Missing names are quoted for the message. For example, two
                                    // misses produce "'Red', 'Blue' - Tags not found."
                                    exsistTagGroupNames.Add("'" + tagNm + "'");
                                }
                            }

                            if (exsistTagGroupNames != null && exsistTagGroupNames.Count > 0)
                            {
                                // Returns error code "1" at once. Saves and deletes issued earlier
                                // in this call have already been sent, and later entries are not
                                // processed.
                                return ActionResponse<FormActionResponse>.CreateErrorResponse("1", string.Join(", ", exsistTagGroupNames) + " - Tags not found.");
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(grpWiseTag.TagGroupName))
                            {
                                var tryget = await tagMgr.GetTagGroupAsync(_tagfetchrequest, grpWiseTag.TagGroupName);
                                var exisTagGrp = tryget.Result;
                                if (exisTagGrp != null)
                                {
                                    selectedTagGroups.Add(exisTagGrp.TagGroupId);
                                    await tagMgr.SaveGroupWiseTagAsync(request, exisTagGrp.TagGroupId, refId);
                                }
                            }
                            var exsistTagGroupNames = new List<string>();
                            //Check  Tag Group
                            var tagGrpnames = grpWiseTag.TagNames;
                            foreach (var cTgNames in tagGrpnames.Split('|'))
                            {
                                // Skips empty segments such as the one after a trailing pipe in
                                // "A|". A whitespace-only segment passes here but trims to an
                                // empty name and is skipped below.
                                if (string.IsNullOrEmpty(cTgNames)) continue;
                                var sepIndex = cTgNames.LastIndexOf("-");
                                var tagNm = cTgNames.Trim();
                                var tagGrpNm = "";
                                if (sepIndex != -1)
                                {
                                    tagNm = cTgNames.Substring(0, sepIndex).Trim();
                                    tagGrpNm = cTgNames.Substring(sepIndex + 1).Trim();
                                }
                                if (string.IsNullOrEmpty(tagNm)) continue;

                                var TagItemDoc = new TagItem { RefGuid = "" };
                                TagItemDoc.RefId = refId;
                                TagItemDoc.InstalledAppId = installedappid;
                                if (!string.IsNullOrEmpty(tagGrpNm))
                                    _tagfetchrequest.Filter(Exp.Eq(Ellano.Platform.Forms.Infos.Tag.Property.GroupName.ToString(), tagGrpNm));
                                var trytag = await tagMgr.GetTagAsync(_tagfetchrequest, tagNm);
                                var exisTag = trytag.Result;
                                if (exisTag != null)
                                {
                                    if (exsistTagGroupNames.Count == 0)
                                    {
                                        // Here every found tag's group is linked, including the
                                        // entry's own group and repeats.
                                        selectedTagGroups.Add(exisTag.TagGroupId);
                                        await tagMgr.SaveGroupWiseTagAsync(request, exisTag.TagGroupId, refId);
                                        TagItemDoc.TagId = exisTag.TagId;
                                        selectedTags.Add(exisTag.TagId);
                                        TagItemDoc.TagNames = "";
                                        await tagMgr.SaveTagItemAsync(request, TagItemDoc);
                                    }
                                }
                                else
                                {
                                    // Reports the untrimmed segment, including any group suffix.
                                    exsistTagGroupNames.Add("'" + cTgNames + "'");
                                }
                            }
                            if (exsistTagGroupNames != null && exsistTagGroupNames.Count > 0)
                            {
                                return ActionResponse<FormActionResponse>.CreateErrorResponse("1", string.Join(", ", exsistTagGroupNames) + " - Tags not found.");
                            }
                        }

                        // Deletes stored group links whose group was not resolved for this entry;
                        // a null result skips the step.
                        if (selgrupwisetagres.Result != null)
                        {
                            var lstExistTagGroups = selgrupwisetagres.Result.Where(x => !selectedTagGroups.Contains(x.TagGroupId)).ToList();
                            foreach (var exisTagGrp in lstExistTagGroups)
                                await tagMgr.DeleteGroupWiseTagAsync(request, exisTagGrp.GroupWiseTagId);
                        }

                        // Likewise deletes stored tag items whose tag was not resolved for this
                        // entry.
                        if (seltagitemres.Result != null)
                        {
                            var lstExistTags = seltagitemres.Result.Where(x => !selectedTags.Contains(x.TagId)).ToList();
                            foreach (var exisTag in lstExistTags)
                                await tagMgr.DeleteTagItemAsync(request, exisTag.TagItemId);
                        }
                    }

                    #region TagItems
                    // Refreshes lastupdateddate on the owning record's table. The table is chosen
                    // from the category of the first item's tag, and the row is matched by refId.
                    if (grpWiseTag.TagItems != null && grpWiseTag.TagItems.Count > 0)
                    {
                        var tryget = await tagMgr.GetTagAsync(_tagfetchrequest, grpWiseTag.TagItems[0].TagId);
                        var dictObj = tryget.Result;
                        if (dictObj != null)
                        {
                            // Upper-casing makes the match case-insensitive; for example, category
                            // "Vendors" maps to the organizations table keyed by organizationid.
                            // Any other category leaves tbl empty, and no update runs.
                            var TagCatId = dictObj.CategoryName.ToUpper();
                            var _updReqDict = new Dictionary<string, object>();
                            // The timestamp is in UTC.
                            _updReqDict.Add("lastupdateddate", DateTime.UtcNow);
                            var tbl = "";
                            var wherefield = "";
                            if (TagCatId == "ITEMS")
                            {
                                tbl = "galmeliotransact_items";
                                wherefield = "itemid";
                            }
                            else if (TagCatId == "EMPLOYEES")
                            {
                                tbl = "galmeliocrm_employees";
                                wherefield = "employeeid";
                            }
                            else if (TagCatId == "ORGANIZATIONS" || TagCatId == "PARTNERS" || TagCatId == "VENDORS")
                            {
                                tbl = "galmeliocrm_organizations";
                                wherefield = "organizationid";
                            }
                            if (!string.IsNullOrEmpty(tbl))
                            {
                                await BaseManager._repository.ExecuteAsync(request, new Update(tbl).Values(_updReqDict).Where(Exp.Eq(wherefield, refId)));
                            }
                        }
                    }
                    #endregion
                }
            }

            // The "as" cast leaves Obj null if the request object is not an ExpandoObject.
            var response = new FormActionResponse
            {
                Obj = _reqObj as ExpandoObject,
                PkValue = providerObject.DefaultPKValue
            };

            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Success.", response);
        }

        /// <summary>
        /// Returns a new empty list on each access.
        /// </summary>
        public List<UniqueKey> AppliedApps => new List<UniqueKey>();
    }
}
