/*
 * Answers the "Tags" form action by loading tags through a `TagManager` and, when a provider
 * object is given, tag categories as well. If the parameters name a data action, the code lists a
 * tag hierarchy, saves a tag, or checks a tag string and refreshes the cache. Otherwise it builds
 * a filter from a semicolon-separated "Request" value and the "Level" setting, then walks up the
 * hierarchy level by level. Each branch reuses and mutates one `SelectRequest`, adding and
 * removing filter keys between queries, so the order of those edits decides each query's filter.
 * Finally the tags and categories are packed into one anonymous response object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;
using TagRequest = Ellano.Platform.Forms.Requests.Tag;
using TagCategoryRequest = Ellano.Platform.Forms.Requests.TagCategory;
using Tag = Ellano.Platform.Forms.Infos.Tag;
using TagCategory = Ellano.Platform.Forms.Infos.TagCategory;

namespace Ellano.Platform.Providers.ActionProviders
{
    public partial class TagsActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => GetType().AssemblyQualifiedName;
        public string FormActionName => "Tags";
        public string Description => "Tags ActionProvider";
        public UniqueKey UniqueId => Actions.Tags;

        public int ActionType => 1;

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            var lRq = new SelectRequest(request);
            var lOrders = new List<string>() { TagFields.TagLevel, TagFields.SortOrder, TagFields.Name };
            var lSelectedColumns = new List<string>() { TagFields.TagCode, TagFields.Name, TagFields.ParentRootID };
            var iLevel = 0;
            var lTagMngr = TagManager.GetManager(lRq);
            // Parameters come from `DynamicRequestData`, else from `Request`, else from an empty
            // dictionary, so the lookups below never run on null.
            var lParams = request.DynamicRequestData ?? request.Request ?? new Dictionary<string, object>();
            if (!lParams.TryGetValue("Level", out var lLevelVal))
            {
                lLevelVal = 0L;
            }
            // Only a boxed long is kept here; any other type, an int for example, yields -1. A
            // missing "Level" has already been set to 0L, so it ends up as 0.
            var lLongVal = lLevelVal as long? ?? -1;
            var lResponse = new FormActionResponse();
            long lRootId;
            var lRequest = lParams.GetValueOrDefault("Request", null);
            if (lParams.TryGetValue(Models.Common.DataActionTypes, out var iTagsParam))
            {
                // A null parameter falls back to `List`; a non-null value is parsed by name with
                // `Enum.Parse`, which throws on an unknown name.
                var eDataActionTypes = iTagsParam.IfNotNull(x => Enum.Parse(typeof(DataActionTypes), x.ToString()), DataActionTypes.List);
                switch (eDataActionTypes)
                {
                    case DataActionTypes.List:
                        if (lParams.TryGetValue(Models.Common.ParentRootID, out var lParam))
                        {
                            lRq.RequestData.Add(TagFields.ParentRootID, lParam.IfNotNull(x => Convert.ToInt64(lParam))) ;
                        }
                        else
                        {
                            lRq.RequestData.Add(TagFields.ParentRootID, 0L);
                            lRq.RequestData.Remove(Models.Common.ParentRootID);
                        }
                        // Page size `int.MaxValue` fetches every matching row in one page.
                        lRq.PagingData = new() { PageNumber = 0, PageSize = int.MaxValue};  
                        lRq.GroupNames = [TagFields.TagCode, TagFields.ParentRootID, TagFields.OrgRootID, TagFields.BranchID, TagFields.RootID];
                        lRq.Orders = lOrders;
                        lResponse.Response = await lTagMngr.GetAllAsync(lRq, y => y.PagedListData);
                        // This increment does not affect the List branch, which never reads
                        // `lLongVal` again.
                        lLongVal++;
                        var lResult = lResponse.Response as IEnumerable<Tag> ?? [];
                        // The result becomes a list of levels. The loop below puts each parent
                        // level in front, so the outermost ancestors come first.
                        lResponse.Response = new List<List<Tag> >() { lResult.ToList() };
                        while (lResult.Any())
                        {
                            lRq.RequestData.Remove(TagFields.ParentRootID);
                            // After the first pass the parent filter is replaced by a `RootID`
                            // filter set to the first row's `ParentRootId`. The walk stops when a
                            // query returns no rows.
                            lRq.RequestData[TagFields.RootID] = lResult.First().ParentRootId;
                            lResult = await lTagMngr.GetAllAsync(lRq, y => y.PagedListData);
                            (lResponse.Response as List<List<Tag>> ?? []).Insert(0, lResult.ToList());
                        }
                        (lResponse.Response as List<List<Tag>> ?? []).RemoveAll(x => x.Count == 0);
                        break;
                    case DataActionTypes.Save:
                        try
                        {
                            var lTag = lRequest as TagRequest;
                            // Each failure here is thrown and turned into a response message by
                            // the catch below.
                            if (lTag == null) throw new Exception("保存标签失败！");
                            if (lTag.TagCode.SafeString().IsEmpty()) throw new Exception("标签编码不能空！");
                            lRq.RequestData.Add(TagFields.TagCode, lTag.TagCode);
                            // `ID == 0` marks a new tag. Only new tags are checked for an existing
                            // row with the same code and name.
                            if (lTag.ID == 0)
                            {
                                lRq.RequestData.Add(TagFields.Name, lTag.Name);
                                var lDn0 = await lTagMngr.GetManyAsync(lRq);
                                if (lDn0.PagedList.TotalCount > 0)
                                {
                                    throw new Exception("存在相同的标签编码！");
                                }
                            }

                            var lTask = lTagMngr.SaveAsync(lTag, lRq);
                            lResponse.Response = await lTask;
                            // The cache is written only after `SaveAsync` has completed.
                            await lTagMngr.SaveToCacheAsync(lTag, lRq);
                        }
                        catch (Exception exception)
                        {
                            lResponse.AddMessage(exception.Message);
                            // On failure the response carries only the message; no list is
                            // reloaded.
                            return lResponse;
                        }

                        iLevel = 1;
                        // Removes the code and name filters used by the duplicate check, so the
                        // reload returns the whole sibling list.
                        lRq.RequestData.Remove(TagFields.TagCode);
                        lRq.RequestData.Remove(TagFields.Name);
                        lRootId = lTagMngr.RootId;
                        if (lParams.TryGetValue(Models.Common.ParentRootID, out var lStr))
                        {
                            // An empty `ParentRootID` means root 0; a non-numeric value makes
                            // `long.Parse` throw, and that throw is not caught here.
                            lRootId = lStr.SafeString().IsEmpty() ? 0 : long.Parse(lStr.SafeString());
                        }
                        else
                        {
                            lRq.RequestData.Remove(Models.Common.ParentRootID);
                        }
                        // Without a `ParentRootID` parameter, the manager's own `RootId` is used
                        // as the parent filter.
                        lRq.RequestData.Add(Models.Common.ParentRootID, lRootId);
                        lRq.Orders = lOrders;
                        lResponse.Response = await lTagMngr.GetAllAsync(lRq, y => y.PagedListData);
                        break;
                    case DataActionTypes.Update:
                        break;
                    case DataActionTypes.Remove:
                        // Separators are stripped before the length check. For example, "AB-12_CD"
                        // becomes "AB12CD" with 6 characters and passes; "A-B" becomes "AB" and is
                        // rejected.
                        var lInput = lRequest as string??"";
                        lInput = lInput.Replace("-", "");
                        lInput = lInput.Replace("_", "");
                        if (lInput.Length < 4 || lInput.Length > 8)
                        {
                            lResponse.AddMessage("输入的标签不符合规则！");
                            return lResponse;
                        }

                        // `Success` reflects the cache refresh; the sibling list is then reloaded
                        // with the reduced column set.
                        lResponse.Success = await lTagMngr.RefreshCacheAsync(lRq);
                        lRootId = lTagMngr.RootId;
                        if (lParams.TryGetValue(Models.Common.ParentRootID, out var lStr2))
                        {
                            lRootId = lStr2.SafeString().IsEmpty() ? 0 : long.Parse(lStr2.SafeString());
                        }

                        // The key is removed first so that `Add` cannot hit an existing key.
                        lRq.RequestData.Remove(Models.Common.ParentRootID);
                        lRq.RequestData.Add(Models.Common.ParentRootID, lRootId);
                        lRq.Orders = lOrders;
                        lRq.SelectedColumns = lSelectedColumns;
                        lResponse.Response = await lTagMngr.GetAllAsync(lRq, y => y.PagedListData);
                        break;
                }
            }
            else
            {
                // Without a data action, the manager runs in raw mode with root 0 unless the
                // request selects the default organization.
                lTagMngr.RawQuery = true;
                lTagMngr.RootId = 0;
                if (lParams.TryGetValue("Request", out var lRqFromClient))
                {
                    // Each ';'-separated part goes through `AsLong` with -3 as its argument.
                    // `Split` always returns at least one element, so index 0 exists.
                    var lRootIds = (lRqFromClient as string??"").SafeString().Split(';').Select(x => x.AsLong(-3)).ToList();
                    lRootId = lRootIds[0];
                    // A leading 0 selects the default organization root. The second part, if
                    // present, is the parent; otherwise the parent is 0.
                    if (lRootId == 0)
                    {
                        lTagMngr.RootId = TagFields.DefaultOrgRootID;
                        if (lRootIds.Count == 1)
                        {
                            lRq.RequestData.Add(TagFields.ParentRootID, 0L);
                        }
                        else
                        {
                            lRq.RequestData.Add(TagFields.ParentRootID, lRootIds[1]);
                        }

                        lRq.RawQuery = true;
                    }
                    else
                    {
                        lRq.RequestData.Add(TagFields.ParentRootID, lRootId);
                    }
                }
                else
                {
                    lRq.RequestData.Add(TagFields.ParentRootID, 0L);
                }

                // A negative level switches to organization filtering: the parent is reset to 0
                // and `OrgRootID` is set to the caller's `OrgRootID`, or to its `BranchID` when
                // the level is -2.
                if (lLongVal < 0)
                {
                    lRootId = request.OrgRootID;
                    if (lLongVal == -2)
                    {
                        lRootId = request.BranchID;
                    }

                    lRq.RequestData[TagFields.ParentRootID] = 0L;
                    lRq.RequestData.Add(TagFields.OrgRootID, lRootId);
                }

                lRq.GroupNames = [TagFields.TagCode, TagFields.ParentRootID, TagFields.OrgRootID, TagFields.BranchID, TagFields.RootID];
                lRq.Orders = lOrders;
                lRq.SelectedColumns = lSelectedColumns;
                lResponse.Response = await lTagMngr.GetAllAsync(lRq, y => y.PagedListData);
                // For a non-negative level, ancestor levels are added until a query is empty or
                // `iLevel` reaches the level. Level 1 returns one list; level 2 returns two; level
                // 0 never matches and walks to the top.
                if (lLongVal >= 0)
                {
                    ++iLevel;
                    var lResult2 = lResponse.Response as IEnumerable<Tag> ?? [];
                    lResponse.Response = new List<List<Tag>>
                    {
                        lResult2.ToList(),
                    };
                    while (lResult2.Any())
                    {
                        if (iLevel == lLongVal)
                        {
                            break;
                        }

                        var t = lResult2.Select(x => x.ParentRootId).ToList();
                        lRq.RequestData.Remove(TagFields.ParentRootID);
                        // Unlike the List branch, `RootID` here is the list of every row's
                        // `ParentRootId`, so one query fetches the parents of the whole level.
                        lRq.RequestData[TagFields.RootID] = t;
                        lResult2 = await lTagMngr.GetAllAsync(lRq, y => y.PagedListData);
                        (lResponse.Response as List<List<Tag>>).Insert(0, lResult2.ToList());
                        ++iLevel;
                    }
                }
            }

            // Without a provider object the response holds only the tags.
            if (providerObject == null)
            {
                return lResponse;
            }

            // The default category request asks for owner 1 and source 1.
            var lTagCategory = new TagCategory
            {
                TagOwner = 1,
                TagSource = 1
            };
            var lRq2 = new TagCategoryRequest
            {
                TagOwner = new[] { lTagCategory.TagOwner },
                TagSource = new[] { lTagCategory.TagSource }
            };

            // An optional "Request1" must be a `TagCategoryRequest`; any other non-null or null
            // value throws `InvalidOperationException`.
            var lRq3 = lParams.TryGetValue("Request1", out var lTagVal) ? (lTagVal as TagCategoryRequest ?? throw new InvalidOperationException()) : null;
            var lPagingData = new PagingData(0, int.MaxValue);
            var lParam2 = lParams.GetValueOrDefault("PagingData");
            if (lParam2 != null)
            {
                // `PagingData` is used as given if it already has that type; otherwise it is built
                // from the raw value.
                lPagingData = lParam2 as PagingData ?? new PagingData(lParam2);
            }

            var lTagCategories = new ActionResponse<TagCategory>(1);
            var lTagCategories1 = new ActionResponse<TagCategory>(1);
            if (lRq3 == null)
            {
                lTagCategories = await providerObject.GetAsync(
                    DataActionTypes.List,
                    DataTypes.TagCategory,
                    lRq2,
                    lPagingData,
                    null,
                    lRq
                    );
                // Without "Request1", one default query fills both category lists.
                lTagCategories1 = lTagCategories;
            }
            else
            {
                if (lRq3.TagCategoryCode.SafeString().IsEmpty())
                {
                    // An empty category code is nulled before the request is used for queries.
                    lRq3.TagCategoryCode = null;
                }

                var lExp = lRq3.GetExp();
                var lDn0 = lExp.OrNot;
                // Branch-specific categories are fetched only when the request names a branch.
                if (lRq3.BranchID != 0L)
                {
                    lTagCategories = await providerObject.GetAsync(
                        DataActionTypes.List,
                        DataTypes.TagCategory,
                        lRq3,
                        lPagingData,
                        null,
                        lRq
                        );
                }

                // When owners are given, the default owner/source query runs and its rows and
                // `TotalCount` are merged into the first result.
                if (lRq3.TagOwner.Length != 0)
                {
                    if (lRq3.BranchID == 0)
                    {
                        lExp = new Exp();
                    }

                    lExp.OrNot = lDn0 | lExp.OrNot;
                    lTagCategories1 = await providerObject.GetAsync(
                        DataActionTypes.List,
                        DataTypes.TagCategory,
                        lRq2,
                        lPagingData,
                        null,
                        lRq
                        );
                    if (lTagCategories.Data is List<TagCategory> lCollection && lTagCategories1.Data is List<TagCategory> lCollection2)
                    {
                        lCollection.AddRange(lCollection2);
                    }

                    if (lTagCategories.Data is List<TagCategory> lList)
                    {
                        var lTagCategories2 = lList;
                        var lPagedData = lTagCategories.PagedData;
                        lPagedData.TotalCount += lTagCategories1.PagedData.TotalCount;
                        lTagCategories = new ActionResponse<TagCategory>(lTagCategories2, lPagedData);
                    }
                    else
                    {
                        lTagCategories = new ActionResponse<TagCategory>(1);
                    }
                }

                // Each returned category has its expression cleared before being handed back; a
                // non-list result becomes an empty response.
                if (lTagCategories.Data is not List<TagCategory> lList2)
                {
                    lTagCategories = new ActionResponse<TagCategory>(1);
                }
                else
                {
                    foreach (var item in lList2)
                    {
                        item.ClearExpression();
                    }

                    lTagCategories = new ActionResponse<TagCategory>(lList2!);
                }
            }

            // Category messages end the action, and the tag data loaded earlier is not packed into
            // the final object.
            if (lTagCategories.HasMessage)
            {
                lResponse.AddMessages(lTagCategories.Messages);
                return lResponse;
            }

            // `lRq` is never null here. Raw queries return the tag data unchanged; other queries
            // pass it through `WithTagID().GetList`.
            lResponse.Response = new
            {
                Tags = lRq == null || lRq.RawQuery ? lResponse.Response as List<Tag> ?? lResponse.Response : new WithTagID().GetList(lResponse.Response),
                TagCategories = lTagCategories.Data,
                TagCategories1 = lTagCategories1.Data
            };
            return lResponse;
        }

        public List<UniqueKey> AppliedApps => [];
    }
}
