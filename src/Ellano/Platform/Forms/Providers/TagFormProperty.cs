using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Form = Ellano.Platform.Forms.Infos.Form;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    /// <summary>
    /// Handles a tag form property. Export rebuilds the tag setting around its tag category and
    /// form unique ids, plus a trimmed copy of the category. Delete reaches the tag setting through
    /// the property's form rather than through the property itself.
    /// </summary>
    public class TagFormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return await _formManager.TagFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }

        public override Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            return null;
        }

        public override async Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            Requests.TagSetting deserializeObj = JsonHelper.DeserializeJson<Requests.TagSetting>(jsonobj);
            // The category is looked up first, and the full category request is built only when it
            // exists. Otherwise tagcategoryReq stays a new TagCategory, so the copied fields hold
            // their defaults.
            SelectResponse<Infos.TagCategory> tagCategoryinfo = await _tagManager.GetTagCategoryAsync(srequest, deserializeObj.TagCategoryId);
            TagCategory tagcategoryReq = new TagCategory();
            if (tagCategoryinfo.Result != null)
            {
              tagcategoryReq =  await _tagManager.BuildTagCategoryRequestAsync(srequest, deserializeObj.TagCategoryId);
            }
            SelectResponse<Form> forminfo = await _formManager.GetFormAsync(srequest, deserializeObj.FormId);
            // Only UniqueKey, CategoryName and DisableGroups are carried into the exported
            // category, so any other parts of the built request are left out.
            TagCategory tagcategoryRequest = new TagCategory()
            {
                UniqueKey = tagcategoryReq.UniqueKey,
                CategoryName = tagcategoryReq.CategoryName,
                DisableGroups = tagcategoryReq.DisableGroups
            };
            // TagCategoryUniqueId falls back to default when the category is missing. TagTypeId,
            // AppliedApps and IsApplyFilter are copied unchanged.
            Requests.TagSetting tagSettingReq = new Requests.TagSetting()
            {
                TagCategoryUniqueId = tagCategoryinfo.Result != null ? tagCategoryinfo.Result.UniqueKey : default,
                TagTypeId = deserializeObj.TagTypeId,
                FormUniqueId = forminfo.Result.FormUniqueId,
                TagCategoryRequest = tagcategoryRequest,
                AppliedApps = deserializeObj.AppliedApps,
                IsApplyFilter = deserializeObj.IsApplyFilter


            };
            controljson = System.Text.Json.JsonSerializer.Serialize(tagSettingReq);
            return controljson;
        }
        public override async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                SelectResponse<Infos.FormProperty> formpropertyinfo = await _formManager.GetFormPropertyAsync(srequest, FormPropertyId);
                // The tag setting is keyed by form, so the form property is loaded only to get its
                // FormId. When the property is not found, form id 0 is queried instead.
                SelectResponse<Infos.TagSetting> tagsettinginfo = await _tagManager.GetTagSettingByFormIdAsync(srequest, formpropertyinfo.Result != null ? formpropertyinfo.Result.FormId :0);
                if (tagsettinginfo.Result != null)
                {
                    await _repository.DeleteAsync<TagSettingEntity>(arequest, tagsettinginfo.Result.TagSettingId);
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch (Exception e)
            {
                return ActionResponse.CreateErrorResponse("error", e.Message);
            }
        }
    }
}
