/*
 * Declares the tag service contract as a manager: lookups and writes for tags, tag categories, tag
 * groups, tag items, tag parents, tag settings and group-wise tags. Reads take a SelectRequest and
 * return a SelectResponse wrapper. Writes and deletes take an ActionRequest and return an
 * ActionResponse. A few members return bare values with no wrapper. Many members are overloads
 * that share a name and differ only in parameter types or order, so the argument types at the call
 * site decide which contract runs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Forms.Managers
{

    public interface ITagManager : IManager
    {
        Task<SelectResponse<List<Tag>>> GetTagsAsync(SelectRequest request);
        /// <summary>
        /// The two single-tag GetTagAsync overloads differ only by id type: a numeric argument
        /// binds to the long TagId version and a string binds to the TagName version.
        /// </summary>
        Task<SelectResponse<Tag>> GetTagAsync(SelectRequest request, long TagId);
        Task<SelectResponse<Tag>> GetTagAsync(SelectRequest request, string TagName);
        Task<SelectResponse<List<Tag>>> GetTagsByRefIdAsync(SelectRequest request, long RefId, long TagGroupId);
        Task<SelectResponse<List<Tag>>> GetChildTagsAsync(SelectRequest request);
        /// <summary>
        /// Note the order: this overload takes TagGroupId then CategoryId, while the four-argument
        /// GetTagsAsync below takes CategoryId first, so positional calls with swapped arguments
        /// still compile.
        /// </summary>
        Task<SelectResponse<List<Tag>>> GetTagsAsync(SelectRequest request,long TagGroupId,long CategoryId);
        /// <summary>
        /// Unlike the other GetTagAsync overloads, this one returns a list, not a single Tag.
        /// </summary>
        Task<SelectResponse<List<Tag>>> GetTagAsync(SelectRequest request, long TagId, long TagGroupId, long TagCategoryId);
        Task<SelectResponse<List<Tag>>> GetTagsAsync(SelectRequest request, long CategoryId, long TagGroupId, long ParentId);
        Task<SelectResponse<List<Tag>>> GetTabulatorTagsByRootParentIdAsync(SelectRequest request,long ParentRootId);
        Task<SelectResponse<List<Tag>>> GetTagsByParentIdAsync(SelectRequest request, long ParentTagId);
        Task<SelectResponse<List<Tag>>> GetAllTagsByRootParentIdAsync(SelectRequest request,long ParentRootId);
        Task<SelectResponse<List<Tag>>> GetTagsByTagCategoryIdAsync(SelectRequest request, long TagCategoryId);
        Task<SelectResponse<List<Tag>>> GetTagsByParentTagCategoryIdAsync(SelectRequest request, long TagGroupId, long CategoryId);
        /// <summary>
        /// Several members take a set of ids as one string rather than a collection, such as this
        /// FilterTagGroupIds and the TagCategoryIds, TagIds and included or excluded tag parameters
        /// below.
        /// </summary>
        Task<SelectResponse<List<Tag>>> GetCurrentUserTagsByCategoryIdAsync(SelectRequest request, long TagCategoryId, string FilterTagGroupIds);
        Task<SelectResponse<List<Tag>>> GetTagParentsByCategoryIdAsync(SelectRequest request,string TagCategoryIds,long TagGroupId);
        Task<SelectResponse<List<Tag>>> GetSelectedTagsAsync(SelectRequest request, string TagIds);
        Task<ActionResponse<List<Option>>> AutoTagsForAssignmentAsync(ActionRequest request, Requests.Select2Property select2Properties);
        Task<ActionResponse<Tag>> SaveTagAsync(ActionRequest request, Requests.Tag obj);
        Task<ActionResponse<Tag>> DeleteTagAsync(ActionRequest request, long TagId);
        Task<ActionResponse<Tag>> DeleteChildTagsAsync(ActionRequest request, long TagId);
        Task<SelectResponse<string>> BindTagControlDataAsync(SelectRequest request,long refId,long formId);
        /// <summary>
        /// Returns a plain bool with no response wrapper, so no status or message comes back with
        /// the answer.
        /// </summary>
        Task<bool> IsTagNameAlreadyExistsAsync(SelectRequest srequest ,long tagId, string tagName, long tagGroupId, long tagCategoryId);
        Task<SelectResponse<List<Tag>>> GetIncludedAndExcludedTagsAsync(SelectRequest request, string includedTags, string excludedTags, string tagGroupIds);
        Task<SelectResponse<List<Tag>>> GetIncludedTagsAsync(SelectRequest request, string includedTags);
        Task<SelectResponse<List<Tag>>> GetLastChildTagsAsync(SelectRequest request, long TagGroupId, long TagCategoryId);
        /// <summary>
        /// Shares its name with the GetChildTagsAsync that takes only a request; the two longs here
        /// are LobId then CategoryId.
        /// </summary>
        Task<SelectResponse<List<Tag>>> GetChildTagsAsync(SelectRequest request, long LobId, long CategoryId);
        Task<SelectResponse<Tag>> GetParentNavTagsAsync(SelectRequest request, long TagCategoryId, long TagGroupId, long TagId);
        Task<SelectResponse<List<Tag>>> GetTagHierarchyAsync(SelectRequest request, long TagId);
        /// <summary>
        /// Takes a list of tag requests and returns the list of saved tags in one ActionResponse.
        /// </summary>
        Task<ActionResponse<List<Tag>>> SaveTagGridAsync(ActionRequest request, List<Requests.Tag> obj);
        /// <summary>
        /// Besides the SelectRequest, takes an explicit authToken string along with the search term
        /// and the included-tag string.
        /// </summary>
        Task<SelectResponse<List<Option>>> AutoIncludedTagsAsync(SelectRequest sreq, long tagGroupId, long tagCategoryId, string includedTags, string term, string authToken);
        Task<ActionResponse<GroupWiseTag>> SaveGroupWiseTagAsync(ActionRequest request, long TagGroupId, long MasterId);
        Task<SelectResponse<List<GroupWiseTag>>> GetGroupWiseTagAsync(SelectRequest request, long RefId);
        Task<SelectResponse<TagCollection>> GetTagCollectionAsync(SelectRequest request, long TagCollectionId);
        Task<ActionResponse<GroupWiseTag>> DeleteGroupWiseTagAsync(ActionRequest request, long GroupWiseTagId);
        Task<SelectResponse<List<GroupWiseTag>>> GetGroupWiseTagByRefidandTaggroupidAsync(SelectRequest request, long RefId,long TagGroupId);

        /// <summary>
        /// The Providers.TagCategory this returns is the type ImportTagAsync takes, so its result
        /// can be passed straight to the import; it comes back bare, without a SelectResponse.
        /// </summary>
        Task<Providers.TagCategory> BuildTagCategoryRequestAsync(SelectRequest srequest, long TagCategoryId);
        Task<ActionResponse<Infos.TagCategory>> ImportTagAsync(ActionRequest request, Forms.Providers.TagCategory obj);
        Task<ActionResponse<Tag>> SaveTagByPortabilityProviderAsync(ActionRequest request, Requests.Tag obj);

        Task<SelectResponse<List<TagCategory>>> GetTagCategoriesAsync(SelectRequest request);
        Task<SelectResponse<Forms.Infos.TagCategory>> GetTagCategoryAsync(SelectRequest request, long Id);
        Task<SelectResponse<Forms.Infos.TagCategory>> GetTagCategoryByNameAsync(SelectRequest request, string CategoryName);
        Task<SelectResponse<Forms.Infos.TagCategory>> GetTagCategoryAsync(SelectRequest request, string UniqueId);
        Task<SelectResponse<List<Infos.TagCategory>>> GetTagCategoryByUniqueIdsAsync(SelectRequest request, string uniqueIds);
        Task<ActionResponse<Infos.TagCategory>> SaveTagCategoryDetailsAsync(ActionRequest request, Requests.TagCategory obj);
        /// <summary>
        /// Despite its name, takes Apps.Requests.InstalledApp and returns Apps.Infos.InstalledApp,
        /// not tag-category types.
        /// </summary>
        Task<ActionResponse<Apps.Infos.InstalledApp>> UpdateTagCategoryAsync(ActionRequest request, Apps.Requests.InstalledApp obj);

        /// <summary>
        /// Uses ActionRequest and ActionResponse even though it returns data, and the result is a
        /// list of TagGroup, not Tag.
        /// </summary>
        Task<ActionResponse<List<Infos.TagGroup>>> GetTagsByTagTypeIdAsync(ActionRequest arequest, Requests.Tag tagReq);

        Task<SelectResponse<List<Forms.Infos.TagGroup>>> GetTagGroupsByCurrentUserAsync(SelectRequest request, string filterTagGroupIds);
        Task<SelectResponse<List<Forms.Infos.TagGroup>>> GetTagGroupsAsync(SelectRequest request);
        /// <summary>
        /// This overload returns a bare list of long ids, not a SelectResponse, so callers get no
        /// status wrapper; the other GetTagGroupsAsync returns TagGroup objects.
        /// </summary>
        Task<List<long>> GetTagGroupsAsync(SelectRequest request, long TagCategoryId);
        Task<SelectResponse<Forms.Infos.TagGroup>> GetTagGroupAsync(SelectRequest request, long TagGroupId);
        Task<SelectResponse<Forms.Infos.TagGroup>> GetTagGroupAsync(SelectRequest request, string TagGroupName);
        Task<ActionResponse<Forms.Infos.TagGroup>> SaveTagGroupAsync(ActionRequest request, Forms.Requests.TagGroup obj);
        Task<SelectResponse<Forms.Infos.TagGroup>> GetTagGroupByRemoteId(SelectRequest request, string RemoteId);

        Task<SelectResponse<Forms.Infos.TagItem>> GetTagItemAsync(SelectRequest request, long Id);
        Task<SelectResponse<Forms.Infos.TagItem>> GetTagItemTagIdAsync(SelectRequest request, long TagId);
        Task<SelectResponse<Forms.Infos.TagItem>> GetTagItemAsync(SelectRequest request, long RefId, long TagId);
        Task<SelectResponse<List<Forms.Infos.TagItem>>> GetTagItemsAsync(SelectRequest request, long TagId, long TagCategoryId);
        Task<SelectResponse<List<Forms.Infos.TagItem>>> GetTagItemsByRefIdAsync(SelectRequest request, long RefId);
        Task<SelectResponse<List<Forms.Infos.TagItem>>> GetTagItemsByTagIdAsync(SelectRequest request, long TagId);
        Task<ActionResponse<Forms.Infos.TagItem>> SaveTagItemAsync(ActionRequest request, Forms.Requests.TagItem obj);
        Task<ActionResponse<Forms.Infos.TagItem>> DeleteTagItemAsync(ActionRequest request, long TagItemId);

        Task<SelectResponse<List<Forms.Infos.TagParent>>> GetTagParentAsync(SelectRequest request, long TagId);
        /// <summary>
        /// Overload pitfall: an int argument binds to this single-item version, while a long binds
        /// to the version above, which returns a list; for example, passing an int variable holding
        /// 5 selects this one.
        /// </summary>
        Task<SelectResponse<Forms.Infos.TagParent>> GetTagParentAsync(SelectRequest request, int Id);
        Task<ActionResponse<Forms.Infos.TagParent>> DeleteTagParentAsync(ActionRequest request, long TagId);

        Task<SelectResponse<Forms.Infos.TagSetting>> GetTagSettingAsync(SelectRequest request, long TagSettingId);
        Task<SelectResponse<Forms.Infos.TagSetting>> GetTagSettingByFormIdAsync(SelectRequest request, long FormId);
        Task<ActionResponse<Forms.Infos.TagSetting>> SaveTagSettingAsync(ActionRequest request, Forms.Requests.TagSetting obj);
    }
}
