/*
 * Four select endpoints query FormProperty rows belonging to one form. Each reads the filter
 * already on the incoming SelectRequest, ANDs further conditions onto it, writes it back with
 * Filter(exp) and loads rows through GetListAsync. The two autocomplete methods turn the rows into
 * Option pairs of property name and id text, and substitute a "No Data found" placeholder when
 * nothing matches. FormPropertiesAutoCompleteByFormIdAsync adds its term condition and then calls
 * GetFormPropertyByFormIdAsync, so the same request's filter grows across both calls.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using System.Linq;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Attributes;

namespace Ellano.Platform.Forms.Managers
{

    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Lists candidates for a cascading control: properties of the given form whose control is
        /// AutoComplete, DropDown or CascadingDropDown, leaving out the property identified by
        /// docpropertyid.
        /// </summary>
        [SelectMethod(
            ApiName = "get formproperties for cascading autocomplete",
            AppName = "platform",
            ParamName1 = "formid",
            ParamName2 = "docpropertyid",
            ParamName3 = "term",
            ParamName4 = "authtoken",
            Description = "get formproperties for cascading autocomplete by formid",
            UniqueName = "ellano_platform_forms_getformpropertiesforcascautocomplete",
            MethodName = "formpropertiesforcascautocomplete",
            ModuleName = "forms",
            PackageName = "ellano"
            )]
        public async Task<SelectResponse<List<Option>>> FormPropertiesAutoCompleteForCascAutocompleteAsync(SelectRequest srequest, long formid, long docpropertyid, String term, String authtoken)
        {
            try
            {
                // The caller's existing filter is the starting point, so every condition below
                // only narrows it further.
                var exp = srequest.Filter();
                // An empty term or the literal text "undefined" skips the name match, so every
                // eligible property of the form is offered.
                if (!String.IsNullOrEmpty(term) && (!term.Equals("undefined"))) exp &= Exp.Like(FormProperty.Property.FormPropertyName.ToString(), term);
                exp = exp & Exp.And(Exp.Eq(FormProperty.Property.FormId.ToString(), formid), Exp.In(FormProperty.Property.ControlName.ToString(), new string[] { "AutoComplete", "DropDown", "CascadingDropDown" }));
                // The negated equality removes the property itself; with docpropertyid 12, the row
                // with id 12 never appears among its own candidates.
                exp &= !Exp.Eq(FormProperty.Property.FormPropertyId.ToString(), docpropertyid);
                // The combined expression has to be stored back on the request before GetListAsync
                // reads it.
                srequest.Filter(exp);
                SelectResponse<List<FormProperty>> formProperties = await GetListAsync<FormProperty>(srequest);
                List<Option> options = new List<Option>();
                // With no matching rows the list holds one Option whose value is "0", so
                // TotalRecords comes out as 1, not 0.
                if (formProperties.Result.Count > 0)
                    options = options = formProperties.Result.Select(obj => new Option(obj.FormPropertyName, obj.FormPropertyId.ToString())).ToList();
                else
                    options.Add(new Option("No Data found", "0"));


                SelectResponse<List<Option>> responseResult = new SelectResponse<List<Option>>
                {
                    Result = options,
                    TotalRecords = options.Count
                };
                return responseResult;

            }
            catch (Exception)
            {
                // Any exception, whether from filtering or from the query, becomes a null
                // response, so callers must check for null.
                return null;
            }

        }

        /// <summary>
        /// Uses the same form condition but accepts only DropDown and CascadingDropDown controls,
        /// returns the FormProperty rows unmapped and does not catch exceptions.
        /// </summary>
        [SelectMethod(
           ApiName = "get formproperties",
           AppName = "platform",
           ParamName1 = "formid",
           Description = "get formproperty based on form and dropdowncontrol",
           UniqueName = "ellano_platform_forms_getformpropertybyformid",
           MethodName = "formpropertiesfordrpdwn",
           ModuleName = "forms",
           PackageName = "ellano"
           )]
        public async Task<SelectResponse<List<FormProperty>>> GetFormPropertiesForDrpDwnAsync(SelectRequest request, long FormId)
        {
            var exp = request.Filter();
            exp = exp & Exp.And(Exp.Eq(FormProperty.Property.FormId.ToString(), FormId), Exp.In(FormProperty.Property.ControlName.ToString(), new string[] { "DropDown", "CascadingDropDown" }));
            request.Filter(exp);
            return await this.GetListAsync<FormProperty>(request);
        }

        [SelectMethod(
          ApiName = "get formproperties by formid",
          AppName = "platform",
          ParamName1 = "formid",
          Description = "get formproperties by formid",
          UniqueName = "ellano_platform_forms_getformpropertiesbyformid",
          MethodName = "formproperties",
          ModuleName = "forms",
          PackageName = "ellano"
          )]
        public async Task<SelectResponse<List<FormProperty>>> GetFormPropertyByFormIdAsync(SelectRequest request, long FormId)
        {
            var exp = request.Filter();
            // Only the form id is added here; any condition a caller put on the request
            // beforehand, such as a name match, is kept.
            exp = exp & Exp.Eq(FormProperty.Property.FormId.ToString(), FormId);
            request.Filter(exp);
            return await this.GetListAsync<FormProperty>(request);
        }

        [SelectMethod(
           ApiName = "Get Forms",
           AppName = "platform",
           Description = "To Get Forms",
           UniqueName = "ellano_platform_forms_getformpropertiesautocomplete",
           MethodName = "getformpropertiesbyformid",
           ModuleName = "forms",
           PackageName = "ellano",
           ParamName1 = "formid",
           ParamName2 = "term",
           ParamName3 = "authtoken"
           )]
        public async Task<SelectResponse<List<Option>>> FormPropertiesAutoCompleteByFormIdAsync(SelectRequest srequest, long formid, String term, String authtoken)
        {
            try
            {
                // The term condition must be written onto the request before delegating, because
                // GetFormPropertyByFormIdAsync reads that filter back and adds the form id on top.
                if (!String.IsNullOrEmpty(term) && (!term.Equals("undefined")))
                {
                    var exp = srequest.Filter();
                    exp &= Exp.Like(FormProperty.Property.FormPropertyName.ToString(), term);
                    srequest.Filter(exp);

                }
                SelectResponse<List<FormProperty>> formProperties = await GetFormPropertyByFormIdAsync(srequest, formid);
                List<Option> options = new List<Option>();
                // The same single "No Data found" placeholder with value "0" stands in for an
                // empty result.
                if (formProperties.Result.Count > 0)
                    options = options = formProperties.Result.Select(obj => new Option(obj.FormPropertyName, obj.FormPropertyId.ToString())).ToList();
                else
                    options.Add(new Option("No Data found", "0"));


                SelectResponse<List<Option>> responseResult = new SelectResponse<List<Option>>
                {
                    Result = options,
                    TotalRecords = options.Count
                };
                return responseResult;

            }
            catch (Exception)
            {
                // Failures inside GetFormPropertyByFormIdAsync surface here and are turned into a
                // null response.
                return null;
            }

        }


    }

}
