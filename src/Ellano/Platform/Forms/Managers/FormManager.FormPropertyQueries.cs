using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;
using PropertySetting = Ellano.Platform.Forms.Infos.PropertySetting;
using CheckBoxColumn = Ellano.Platform.Forms.Infos.CheckBoxColumn;
using DropDownColumn = Ellano.Platform.Forms.Infos.DropDownColumn;
using AutoCompleteProperty = Ellano.Platform.Forms.Infos.AutoCompleteProperty;
using SeriesSetting = Ellano.Platform.Forms.Infos.SeriesSetting;

namespace Ellano.Platform.Forms.Managers
{
    /// <summary>
    /// Platform form manager
    /// </summary>
    /// <remarks>
    /// Forms Manage all the data related to form manangement, like form, section, control, sub form, linked form, auto complete and lookup
    /// </remarks>
    internal partial class FormManager : BaseManager, IFormManager
    {
        #region Properties

        /// <summary>
        /// Gets the forms properties async.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="ParentFormPropertyId">The parent form property identifier.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyByParentIdAsync(SelectRequest request, long ParentFormPropertyId)
        {
            // The parent id condition is added to the caller's existing filter rather than
            // replacing it.
            Exp filter = request.Filter();
            filter &= Exp.Eq(FormProperty.Property.ParentFormPropertyId.ToString(), ParentFormPropertyId);
            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }


        /// <summary>
        /// Gets the forms properties async.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="DocPropertyId">The doc property identifier.</param>
        public async Task<SelectResponse<List<FormProperty>>> GetFormPropertiesAsync(SelectRequest request, long DocPropertyId)
        {
            // Unlike the overloads that read request.Filter() first, this passes only the doc
            // property condition to Filter.
            request.Filter(Exp.Eq(FormProperty.Property.DocPropertyId.ToString(), DocPropertyId));
            return await base.GetListAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the forms properties async.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<List<FormProperty>>> GetFormPropertiesAsync(SelectRequest request, long FormId, long SectionId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.FormProperty.Property.FormId.ToString(), FormId);

            // A SectionId of 0 means no section condition, so all properties of the form are
            // returned.
            if (SectionId != 0)
                filter &= Exp.Eq(Infos.FormProperty.Property.SectionId.ToString(), SectionId);

            request.Filter(filter);

            return await base.GetListAsync<FormProperty>(request);
        }


        /// <summary>
        /// Gets the form async.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormInstalledAppId">The form installed application identifier.</param>
        /// <param name="FormUniqueId">The form unique identifier.</param>
        public async Task<SelectResponse<Infos.Form>> GetFormAsync(SelectRequest request, long FormInstalledAppId, string FormUniqueId)
        {
            Exp filter = request.Filter();
            // An app id of 0 drops the application condition, so only FormUniqueId has to match.
            if (FormInstalledAppId != 0)
                filter &= Exp.Eq(Infos.Form.Property.FormInstalledAppId.ToString(), FormInstalledAppId);

            filter &= Exp.Eq(Infos.Form.Property.FormUniqueId.ToString(), FormUniqueId);

            request.Filter(filter);
            return await base.GetSingleAsync<Infos.Form>(request);
        }

        /// <summary>
        /// Gets the forms by name asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormInstalledAppId">The form installed application identifier.</param>
        /// <param name="FormName">Name of the form.</param>
        public async Task<SelectResponse<Infos.Form>> GetFormByNameAsync(SelectRequest request, long FormInstalledAppId, string FormName)
        {
            Exp filter = request.Filter();
            // Here an app id of 0 is not treated as "any"; it is compared like any other value.
            filter &= Exp.Eq(Infos.Form.Property.FormInstalledAppId.ToString(), FormInstalledAppId);
            filter &= Exp.Eq(Infos.Form.Property.FormName.ToString(), FormName);

            request.Filter(filter);
            return await base.GetSingleAsync<Infos.Form>(request);
        }

        /// <summary>
        /// Gets the forms by installed application identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormInstalledAppId">The form installed application identifier.</param>
        public async Task<SelectResponse<List<Infos.Form>>> GetFormsByInstalledAppIdAsync(SelectRequest request, long FormInstalledAppId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.Form.Property.FormInstalledAppId.ToString(), FormInstalledAppId);

            // A fixed ascending sort on formid is set on the request, so forms come back in id
            // order.
            request.SortBy(new SortList { new Sort("formid", Ellano.Data.Enums.SortOrder.Ascending) });
            request.Filter(filter);

            return await base.GetListAsync<Infos.Form>(request);
        }

        /// <summary>
        /// Gets the form-properties for the form based on docType
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="DocTypeId">The document type identifier.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<List<FormProperty>>> GetFormPropertiesByDocTypeIdAsync(SelectRequest request, long DocTypeId, long FormId)
        {
            request.Filter(Exp.Eq(FormProperty.Property.FormId.ToString(), FormId));
            request.Filter(request.Filter() & Exp.Eq(FormProperty.Property.DocTypeId.ToString(), DocTypeId));
            return await base.GetListAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form-properties for the form based on docType
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="DocTypeId">The document type identifier.</param>
        public async Task<SelectResponse<List<FormProperty>>> GetFormPropertiesByDocTypeIdAsync(SelectRequest request, long DocTypeId)
        {
            request.Filter(Exp.Eq(FormProperty.Property.DocTypeId.ToString(), DocTypeId));
            return await base.GetListAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form-properties for the form based on section
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="SectionId">The section identifier.</param>
        public async Task<SelectResponse<List<FormProperty>>> GetFormPropertiesBySectionIdAsync(SelectRequest request, long SectionId)
        {
            request.Filter(Exp.Eq(FormProperty.Property.SectionId.ToString(), SectionId));

            return await base.GetListAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form property async.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyId">The form property identifier.</param>
        [SelectMethod(ApiName = "get formproperty", AppName = "platform",
            Description = "get formproperty by formpropertyid", UniqueName = "ellano_platform_forms_getformproperty",
            MethodName = "formproperty", ModuleName = "forms", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request, long FormPropertyId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.FormProperty.Property.FormPropertyId.ToString(), FormPropertyId);

            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form property async.
        /// </summary>
        /// <param name="request">The request.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request)
        {

            // No condition is added here; the caller's request filter alone decides which property
            // is returned.
            return await base.GetSingleAsync<FormProperty>(request);
        }


        /// <summary>
        /// Gets the form property based on form id and doc property id.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="DocPropertyId">The doc property identifier.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request, long DocPropertyId, long FormId)
        {
            Exp filter = request.Filter();
            filter &= Exp.And(Exp.Eq(FormProperty.Property.DocPropertyId.ToString(), DocPropertyId), Exp.Eq(FormProperty.Property.FormId.ToString(), FormId));

            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form property by content.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyName">Name of the form property.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request, string FormPropertyName, long FormId)
        {
            Exp filter = request.Filter();
            filter &= Exp.And(Exp.Eq(FormProperty.Property.FormPropertyName.ToString(), FormPropertyName), Exp.Eq(FormProperty.Property.FormId.ToString(), FormId));

            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }


        /// <summary>
        /// Gets the form property asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormId">The form identifier.</param>
        /// <param name="DocPropertyId">The object property identifier.</param>
        /// <param name="DocTypeId">The object type identifier.</param>
        /// <param name="ControlId">The control identifier.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyAsync(SelectRequest request, long FormId, long DocPropertyId, long DocTypeId,
            long ControlId)
        {
            Exp filter = request.Filter();

            // The caller's filter is combined with the form and doc property pair, then the doc
            // type and control pair is added. All four ids must match.
            Exp filter1 = filter & Exp.And(Exp.Eq(FormProperty.Property.FormId.ToString(), FormId), Exp.Eq(FormProperty.Property.DocPropertyId.ToString(), DocPropertyId));
            Exp filter2 = Exp.And(Exp.Eq(FormProperty.Property.DocTypeId.ToString(), DocTypeId), Exp.Eq(FormProperty.Property.ControlId.ToString(), ControlId));
            request.Filter(Exp.And(filter1, filter2));

            return await base.GetSingleAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form property by identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyId">The form property identifier.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyByIdAsync(SelectRequest request, long FormPropertyId, long FormId)
        {
            Exp filter = request.Filter();
            filter &= Exp.And(Exp.Eq(FormProperty.Property.FormPropertyId.ToString(), FormPropertyId), Exp.Eq(FormProperty.Property.FormId.ToString(), FormId));

            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form property by identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyName">Name of the form property.</param>
        /// <param name="FormUniqueId">The form unique identifier.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyByIdAsync(SelectRequest request, string FormPropertyName, string FormUniqueId)
        {
            Exp filter = request.Filter();
            filter &= Exp.And(Exp.Eq(FormProperty.Property.FormPropertyName.ToString(), FormPropertyName), Exp.Eq(FormProperty.Property.FormUniqueId.ToString(), FormUniqueId));

            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }


        /// <summary>
        /// Gets the property setting asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="PropertySettingId">The property setting identifier.</param>
        public async Task<SelectResponse<PropertySetting>> GetPropertySettingAsync(SelectRequest request, long PropertySettingId)
        {

            request.Filter(Exp.Eq(PropertySetting.Property.PropertySettingId.ToString(), PropertySettingId));
            return await base.GetSingleAsync<PropertySetting>(request);
        }

        /// <summary>
        /// Gets the property setting asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="DocPropertyId">The object property identifier.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<PropertySetting>> GetPropertySettingAsync(SelectRequest request, long DocPropertyId, long FormId)
        {
            Exp filter = request.Filter();
            filter &= Exp.And(Exp.Eq(Infos.PropertySetting.Property.DocPropertyId.ToString(), DocPropertyId), Exp.Eq(Infos.PropertySetting.Property.FormId.ToString(), (FormId)));

            request.Filter(filter);
            return await base.GetSingleAsync<PropertySetting>(request);
        }


        /// <summary>
        /// Gets the formpropertysettings asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyId">The form property identifier.</param>
        public async Task<SelectResponse<List<PropertySetting>>> GetPropertySettingsAsync(SelectRequest request, long FormPropertyId)
        {
            request.Filter(Exp.Eq(PropertySetting.Property.FormPropertyId.ToString(), FormPropertyId));
            return await base.GetListAsync<PropertySetting>(request);
        }

        /// <summary>
        /// Gets the formpropertysettings asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="DocPropertyId">The doc property identifier.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<List<PropertySetting>>> GetPropertySettingsAsync(SelectRequest request, long DocPropertyId, long FormId)
        {
            request.Filter(Exp.Eq(PropertySetting.Property.DocPropertyId.ToString(), DocPropertyId));
            request.Filter(request.Filter() & Exp.Eq(PropertySetting.Property.FormId.ToString(), FormId));
            return await base.GetListAsync<PropertySetting>(request);
        }

        /// <summary>
        /// Gets the formpropertysettings by identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<List<PropertySetting>>> GetPropertySettingsByFormIdAsync(SelectRequest request, long FormId)
        {
            request.Filter(Exp.Eq(PropertySetting.Property.FormId.ToString(), FormId));
            return await base.GetListAsync<PropertySetting>(request);
        }

        /// <summary>
        /// Gets the form property by named asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyName">Name of the form property.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyByNameAsync(SelectRequest request, string FormPropertyName, long FormId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.FormProperty.Property.FormPropertyName.ToString(), FormPropertyName);
            filter &= Exp.Eq(Infos.FormProperty.Property.FormId.ToString(), FormId);

            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the form property by named asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormId">The form identifier.</param>
        /// <param name="sectionName">Name of the section.</param>
        /// <param name="FormPropertyName">Name of the form property.</param>
        public async Task<SelectResponse<FormProperty>> GetFormPropertyByNameAsync(SelectRequest request, long FormId, string sectionName, string FormPropertyName)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.FormProperty.Property.FormPropertyName.ToString(), FormPropertyName);
            filter &= Exp.Eq(Infos.FormProperty.Property.FormId.ToString(), FormId);
            filter &= Exp.Eq(Infos.FormProperty.Property.SectionName.ToString(), sectionName);

            request.Filter(filter);
            return await base.GetSingleAsync<FormProperty>(request);
        }

        /// <summary>
        /// Gets the property setting by identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyId">The form property identifier.</param>
        /// <param name="ControlPropertyId">The control property identifier.</param>
        public async Task<SelectResponse<PropertySetting>> GetPropertySettingbyIdAsync(SelectRequest request, long FormPropertyId, long ControlPropertyId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(PropertySetting.Property.FormPropertyId.ToString(), FormPropertyId);
            filter &= Exp.Eq(PropertySetting.Property.ControlPropertyId.ToString(), ControlPropertyId);
            request.Filter(filter);

            return await base.GetSingleAsync<PropertySetting>(request);
        }

        /// <summary>
        ///  Gets the form documnet type async.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormId">The form identifier.</param>
        public async Task<SelectResponse<List<FormProperty>>> GetFormDocTypesAsync(SelectRequest request, long FormId)
        {
            request.Filter(Exp.Eq(FormProperty.Property.FormId.ToString(), FormId));
            return await base.GetListAsync<FormProperty>(request);
        }

        /// <summary>
        /// GetFormPropertiesAsync
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FormId"></param>
        private async Task<SelectResponse<List<SimpleFormProperty>>> _GetFormPropertiesAsync(SelectRequest request, long FormId)
        {
            // Returns the lighter SimpleFormProperty shape for the same form filter.
            Exp filter = request.Filter();
            filter &= Exp.Eq(FormProperty.Property.FormId.ToString(), FormId);

            request.Filter(filter);

            return await base.GetListAsync<SimpleFormProperty>(request);
        }

        /// <summary>
        /// Gets the section and form properties asynchronous.
        /// </summary>
        /// <param name="srequest">The srequest.</param>
        /// <param name="FormId">The form identifier.</param>
        /// <param name="SectionId">The section identifier.</param>
        /// <returns>List of FormProperty</returns>
        public async Task<List<FormProperty>> GetSectionAndFormPropertiesAsync(SelectRequest srequest, long FormId, long SectionId)
        {
            // The first call stores its form and section condition on srequest. That condition is
            // therefore already part of the request that the section query receives.
            var formprops = await GetFormPropertiesAsync(srequest, FormId, SectionId);

            var sectionprops = await GetSectionPropertiesAsync(srequest, FormId, SectionId);

            if (sectionprops.Result.Count > 0)
            {
                foreach (var secprop in sectionprops.Result)
                {
                    // Section rows use SectionPropertyId for both DocPropertyId and
                    // FormPropertyId. Check PropertyType.Section before treating these ids as real
                    // form property ids.
                    var formpr = new FormProperty
                    {
                        DocPropertyId = secprop.SectionPropertyId,
                        FormPropertyId = secprop.SectionPropertyId,
                        PropertyType = Enums.PropertyType.Section,
                        FormPropertyName = secprop.SectionPropertyName,
                        RowIndex = secprop.RowIndex,
                        Width = secprop.Width,
                        SectionType = secprop.SectionType
                    };
                    formprops.Result.Add(formpr);
                }
            }
            // LINQ OrderBy is stable, so entries with equal RowIndex keep their insertion order.
            // Form properties come first, then sections in query order; for example, a field and a
            // section both at RowIndex 2 keep the field ahead.
            var formprList = formprops.Result.OrderBy(x => x.RowIndex).ToList();
            return formprList;
        }

        /// <summary>
        /// Save sub formpropertyasynchronous.
        /// </summary>
        /// <param name="arequest">The arequest.</param>
        /// <param name="ParentFormPropertyId">The parent form property identifier.</param>
        /// <param name="TextColumnName">Name of the text column.</param>
        public async Task<ActionResponse<FormProperty>> SaveTextFormpropertyForPortabilityAsync(ActionRequest arequest, long ParentFormPropertyId, string TextColumnName)
        {
            var srequest = SelectRequest.FromRequest(arequest);
            var childformpropinfo = await GetFormPropertyByParentIdAsync(srequest, ParentFormPropertyId);
            // ParentFormPropertyId must refer to an existing form property. Its name builds the
            // child name below without a null check.
            var parentformpropinfo = await GetFormPropertyAsync(srequest, ParentFormPropertyId);
            if (childformpropinfo.Result == null)
            {
                // The fallback looks the child up by name "<parentName>_<TextColumnName>", for
                // example "Items_Code" for parent "Items" and column "Code".
                childformpropinfo = await GetFormPropertyByNameAsync(srequest, parentformpropinfo.Result.FormPropertyName + "_" + TextColumnName,
                            parentformpropinfo.Result.FormId);
            }
            // The text column goes into the form's section named "Hidden" as a hidden-field
            // control. A missing control or section leaves its id as 0.
            var controlinfo = await GetControlByUniqueIdAsync(srequest, Controls.HiddenField.ToString());
            var sectioninfo = await GetSectionAsync(srequest, parentformpropinfo.Result != null ? parentformpropinfo.Result.FormId : 0, "Hidden");
            // FormPropertyId stays 0 when neither lookup found a child. DocPropertyId is always 0,
            // and the field is a TextBox of width 4 with empty label, placeholder and HTML text.
            var formpropreq = new Requests.FormProperty
            {
                FormPropertyId = childformpropinfo.Result != null ? childformpropinfo.Result.FormPropertyId : 0,
                FormId = parentformpropinfo.Result != null ? parentformpropinfo.Result.FormId : 0,
                DocPropertyId = 0,
                PropertyWidth = 4,
                LabelName = "",
                PlaceHolder = "",
                IsRequired = false,
                IsSwitch = false,
                SectionId = sectioninfo.Result != null ? sectioninfo.Result.SectionId : 0,
                DocTypeId = parentformpropinfo.Result != null ? parentformpropinfo.Result.DocTypeId : 0,
                PropertyHtmlText = "",
                ControlId = controlinfo.Result != null ? controlinfo.Result.ControlId : 0,
                FormPropertyName = parentformpropinfo.Result.FormPropertyName + "_" + TextColumnName,
                PropertyTypeId = Convert.ToInt32(PropertyType.TextBox),
                ParentFormPropertyId = ParentFormPropertyId
            };

            var formPropResult = await this.SaveFormPropertyAsync(arequest, formpropreq);

            if (formPropResult.Status == ResponseStatus.Error)
            {
                // Any save error is reported with code "417" and the save's own message.
                return ActionResponse<FormProperty>.CreateErrorResponse("417", formPropResult.Message);
            }

            return ActionResponse<FormProperty>.CreateSuccessResponse("Success", formPropResult.Result);
        }

        /// <summary>
        /// Gets the check box column by form property identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyId">The form property identifier.</param>
        public async Task<SelectResponse<List<CheckBoxColumn>>> GetCheckBoxColumnByFormPropertyIdAsync(SelectRequest request, long FormPropertyId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(Infos.CheckBoxColumn.Property.FormPropertyId.ToString(), FormPropertyId);

            request.Filter(filter);
            return await base.GetListAsync<CheckBoxColumn>(request);
        }

        /// <summary>
        /// Gets the dropdown column by form property identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyId">The form property identifier.</param>
        public async Task<SelectResponse<List<DropDownColumn>>> GetDropDownColumnsByFormPropertyIdAsync(SelectRequest request, long FormPropertyId)
        {
            request.Filter(Exp.Eq(DropDownColumn.Property.FormPropertyId.ToString(), FormPropertyId));
            return await base.GetListAsync<DropDownColumn>(request);
        }

        /// <summary>
        /// Gets the auto complete property by form property identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormPropertyId">The form property identifier.</param>
        public async Task<SelectResponse<AutoCompleteProperty>> GetAutoCompletePropertyByFormPropertyIdAsync(SelectRequest request, long FormPropertyId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(AutoCompleteProperty.Property.FormPropertyId.ToString(), FormPropertyId);

            request.Filter(filter);
            return await base.GetSingleAsync<AutoCompleteProperty>(request);
        }

        /// <summary>
        /// Gets the serie setting by reference formproperty identifier asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="FormpropertyId">The formproperty identifier.</param>
        public async Task<SelectResponse<SeriesSetting>> GetSerieSettingByRefFormpropertyIdAsync(SelectRequest request, long FormpropertyId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(SeriesSetting.Property.RefFormPropertyId.ToString(), FormpropertyId);

            request.Filter(filter);
            return await base.GetSingleAsync<SeriesSetting>(request);
        }

        #endregion
    }
}
