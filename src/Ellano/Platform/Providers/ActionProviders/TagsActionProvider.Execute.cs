/*
 * Saves tag definitions submitted through a form action, choosing one of three paths from the
 * request's fields. A non-empty TagControl JSON list is saved entry by entry, creating any missing
 * parent category and category by name and resolving a parent tag within the same group and
 * category. A non-empty TabulatorControl list goes to the tag manager in a single grid save.
 * Otherwise one tag is built from flat form fields, and every path ends in either an error
 * response or the same success response.
 */
using System.Collections.Generic;
using System.Dynamic;
using System;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using TagCategory = Ellano.Platform.Forms.Requests.TagCategory;
using Tag = Ellano.Platform.Forms.Requests.Tag;

namespace Ellano.Platform.Providers.ActionProviders
{
    public partial class TagsActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        /// <summary>
        /// If both TagControl and TabulatorControl carry entries, only TagControl is processed,
        /// because the branches are chained with else-if.
        /// </summary>
        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            // This one select request is reused for every lookup below, including across loop
            // iterations, so anything applied to it stays in effect for later lookups.
            var selectRequest = SelectRequest.FromRequest(request);
            List<string> errMsgs = new List<string>();
            List<string> errDescriptions = new List<string>();
            // Only the catch block advances this counter, so it counts failed entries rather than
            // marking each entry's position.
            int rowId = 1;
            var tagManager = DependencyConfig.Resolve<ITagManager>();

            IDictionary<string, dynamic> requestObject = providerObject.RequestObject;

            // The incoming default key is written into the request object before any branch runs.
            requestObject["PkValue"] = providerObject.DefaultPKValue;
            // This value is captured now and is what the success response returns, even when a
            // branch later assigns a new DefaultPKValue.
            var PkValue = providerObject.DefaultPKValue;
            var isTagControl = requestObject.ContainsKey("TagControl");
            var isTabulatorControl = requestObject.ContainsKey("TabulatorControl");
            // A control whose value serialises to "[]" is treated as absent, so an empty list
            // falls through to the next path.
            if (isTagControl && requestObject["TagControl"].ToString() == "[]")
            {
                isTagControl = false;
            }
            if (isTabulatorControl && requestObject["TabulatorControl"].ToString() == "[]")
            {
                isTabulatorControl = false;
            }
            if (isTagControl)
            {
                // Converting to object leaves the value as its string form, which is the JSON text
                // deserialised on the next line.
                var tagObject = Convert.ChangeType(requestObject["TagControl"].ToString(), typeof(object)).ToString();
                var tagObjects = JsonHelper.DeserializeJson<List<Tag>>(tagObject);
                foreach (var tabulatorTagObj in tagObjects)
                {
                    // Returns inside this try are not caught, so a missing group, an empty
                    // category name or a missing parent tag stops the whole loop; entries saved
                    // earlier stay saved.
                    try
                    {
                        var tagGroupName = tabulatorTagObj.GroupName;
                        var tagGroupResponse = await tagManager.GetTagGroupAsync(selectRequest, tagGroupName);
                        var tagGroup = tagGroupResponse.Result;
                        // The tag group must already exist; this path never creates groups.
                        if ((tagGroup) is null)
                        {
                            return ActionResponse<FormActionResponse>.CreateErrorResponse("1", tagGroupName + " -Please import TagGroups first.");
                        }

                        long tagGroupId = tagGroup.TagGroupId;
                        long parentCategoryId = 0;

                        var parentTagCategoryName = tabulatorTagObj.ParentCategoryName;
                        // A named parent category that does not exist yet is created at the top
                        // level with ParentTagCategoryId 0, and its new id is used as the parent
                        // of the entry's own category.
                        if (!String.IsNullOrEmpty(parentTagCategoryName))
                        {
                            var parentTagCategoryResponse = await tagManager.GetTagCategoryByNameAsync(selectRequest, parentTagCategoryName);
                            var parentTagCategory = parentTagCategoryResponse.Result;
                            if (parentTagCategory == null)
                            {
                                var parentUniqueKey = new UniqueKey("Galmelio", ModuleType.Apps, "Apps", parentTagCategoryName, UniqueType.Galmelio, parentTagCategoryName);
                                var parentCategory = new TagCategory
                                {
                                    TagCategoryId = 0,
                                    CategoryName = parentTagCategoryName,
                                    UniqueKey = parentUniqueKey.ToString(),
                                    DisableGroups = false,
                                    ParentTagCategoryId = 0
                                };
                                var addParentCategoryResponse = await tagManager.SaveTagCategoryDetailsAsync(request, parentCategory);
                                parentCategoryId = addParentCategoryResponse.Result.TagCategoryId;
                            }
                            else
                            {
                                parentCategoryId = parentTagCategory.TagCategoryId;
                            }
                        }

                        ///for tagControl save
                        long tagCategoryId;
                        // The lookup runs before the empty-name check, so the check below applies
                        // only when the lookup returns nothing; a category found here keeps its
                        // stored parent, and parentCategoryId is not applied to it.
                        var existingCategoryResponse = await tagManager.GetTagCategoryByNameAsync(selectRequest, tabulatorTagObj.CategoryName);
                        var existingCategory = existingCategoryResponse.Result;
                        if (existingCategory == null)
                        {
                            if (String.IsNullOrEmpty(tabulatorTagObj.CategoryName))
                            {
                                return ActionResponse<FormActionResponse>.CreateErrorResponse("Error", "TagCategoryName is Empty for '" + tabulatorTagObj.TagName + "' Tag");
                            }
                            var uniqueKey = new UniqueKey("Galmelio", ModuleType.Apps, "Apps", tabulatorTagObj.CategoryName, UniqueType.Galmelio, tabulatorTagObj.CategoryName);
                            var tagCategory = new TagCategory
                            {
                                TagCategoryId = 0,
                                CategoryName = tabulatorTagObj.CategoryName,
                                UniqueKey = uniqueKey.ToString(),
                                DisableGroups = false,
                                ParentTagCategoryId = parentCategoryId
                            };
                            var addTagCategoryResponse = await tagManager.SaveTagCategoryDetailsAsync(request, tagCategory);
                            tagCategoryId = addTagCategoryResponse.Result.TagCategoryId;
                        }
                        else
                        {
                            tagCategoryId = existingCategory.TagCategoryId;
                        }

                        long parentTagId = 0;
                        // The parent tag is searched by name only within the entry's tag group and
                        // category, through a filter set on the shared select request.
                        if (!String.IsNullOrEmpty(tabulatorTagObj.ParentTagName))
                        {
                            var filter = Exp.And(Exp.Eq(Ellano.Platform.Forms.Infos.Tag.Property.TagGroupId.ToString(), tagGroupId), Exp.Eq(Ellano.Platform.Forms.Infos.Tag.Property.TagCategoryId.ToString(), tagCategoryId));
                            selectRequest.Filter(filter);
                            var parentTagResponse = await tagManager.GetTagAsync(selectRequest, tabulatorTagObj.ParentTagName);
                            var parentTag = parentTagResponse.Result;
                            if (parentTag == null)
                            {
                                return ActionResponse<FormActionResponse>.CreateErrorResponse("417", "Error: ParentTag '" + tabulatorTagObj.ParentTagName + "' not found to assign for Tag '" + tabulatorTagObj.TagName + "'.");
                            }
                            parentTagId = parentTag.TagId;
                        }

                        //saving tag
                        var tag = new Tag();
                        tag.TagName = tabulatorTagObj.TagName;
                        tag.TagId = tabulatorTagObj.TagId;
                        tag.TagCategoryId = tagCategoryId;
                        tag.IsMultiple = tabulatorTagObj.IsMultiple;
                        tag.IsRequired = tabulatorTagObj.IsRequired;
                        tag.TagGroupId = tagGroupId;
                        tag.TagShowTypeId = TagShowType.Dropdown;
                        tag.ParentId = parentTagId;
                        tag.DocPropertyId = 0;
                        tag.ParentTagCategoryId = parentCategoryId;
                        // The save's response is not inspected, so only a thrown exception is
                        // recorded as a failure for this entry.
                        await tagManager.SaveTagByPortabilityProviderAsync(request, tag);
                    }
                    catch (Exception ex)
                    {
                        rowId++;
                        // The inner exception's message is preferred when present.
                        var msg = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                        // With rowId starting at 1 and incremented first, the first failure is
                        // reported as RowId 3 and the second as RowId 4.
                        errDescriptions.Add("RowId " + (rowId + 1) + " --" + msg);
                    }
                }
                // Failures are collected so the remaining entries are still attempted, then
                // reported together as one message joined with "; ".
                if (errDescriptions.Count > 0)
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("Error", string.Join("; ", errDescriptions));
                }
            }
            else if (isTabulatorControl)
            {
                var tagObject = Convert.ChangeType(requestObject["TabulatorControl"].ToString(), typeof(object)).ToString();
                var tagObjects = JsonHelper.DeserializeJson<List<Tag>>(tagObject);
                // The whole list is saved in one call; its status is checked only after the result
                // list has been read.
                var tagsList = await tagManager.SaveTagGridAsync(request, tagObjects);
                List<Ellano.Platform.Forms.Infos.Tag> tags = tagsList.Result;

                if ((tagsList.Status == ResponseStatus.Error))
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("Error", tagsList.Message);
                }
                // The first saved tag whose ParentRootId is 0 becomes the new default key; if
                // there is none, DefaultPKValue keeps its earlier value.
                var parentTag = tags.Where(x => x.ParentRootId == 0).Select(x => x).FirstOrDefault();
                if (parentTag is object)
                {
                    providerObject.DefaultPKValue = parentTag.TagId;
                }
            }
            else
            {
                var freezetag = false;
                // Only freezetag and ishide are optional and default to false; every other field
                // below is read without a key check.
                if (requestObject.ContainsKey("freezetag"))
                {
                    // The request values are dynamic, so this conversion is bound at run time, and
                    // string-to-bool conversion accepts only text such as "true" or "False".
                    freezetag = Convert.ChangeType(requestObject["freezetag"].ToString(), typeof(bool));
                }
                var ishide = false;
                if (requestObject.ContainsKey("ishide"))
                {
                    ishide = Convert.ChangeType(requestObject["ishide"].ToString(), typeof(bool));
                }

                var obj = new Tag();
                obj.TagName = Convert.ChangeType(requestObject["tagname"].ToString(), typeof(string));
                obj.DisplayText = Convert.ChangeType(requestObject["displaytext"].ToString(), typeof(string));
                obj.TagId = Convert.ChangeType(requestObject["tagid"].ToString(), typeof(long));
                obj.TagCategoryId = Convert.ChangeType(requestObject["tagcategoryid"].ToString(), typeof(long));
                obj.IsMultiple = Convert.ChangeType(requestObject["ismultiple"].ToString(), typeof(bool));
                obj.FreezeTag = freezetag;
                obj.IsHide = ishide;
                obj.IsRequired = Convert.ChangeType(requestObject["isrequired"].ToString(), typeof(bool));
                obj.TagGroupId = Convert.ChangeType(requestObject["taggroupid"].ToString(), typeof(long));
                // The value is parsed as an int and then cast to TagShowType.
                obj.TagShowTypeId = (TagShowType)Convert.ChangeType(requestObject["tagshowtypeid"].ToString(), typeof(int));
                obj.ParentTagCategoryId = Convert.ChangeType(requestObject["parenttagcategoryid"].ToString(), typeof(long));
                obj.Description = Convert.ChangeType(requestObject["description"].ToString(), typeof(string));
                // Tags saved through this single-tag path never get a parent tag.
                obj.ParentId = 0;
                obj.DocPropertyId = 0;

                var tagsResponse = await tagManager.SaveTagAsync(request, obj);
                if (tagsResponse.Status == ResponseStatus.Error)
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("Error", tagsResponse.Message);
                }
                // On success the new tag's id becomes the default key for the provider object.
                providerObject.DefaultPKValue = tagsResponse.Result.TagId;
            }
            var responseObj = new FormActionResponse();
            responseObj.Obj = null;
            // PkValue is the value captured before any branch ran.
            responseObj.PkValue = PkValue;
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Tag Saved Successfully.", responseObj);
        }
    }
}
