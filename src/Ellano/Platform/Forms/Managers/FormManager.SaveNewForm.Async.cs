/*
 * Saves a form and its whole tree of children in one transaction: the header, action providers,
 * sections, section properties, form properties with their control provider data, property
 * settings and validations. Stored children missing from the submitted form are deleted and
 * submitted ones are saved in order. Doc types used by properties but not yet linked to the form's
 * installed app are linked along the way. Afterwards the form JSON and save object are rebuilt
 * from the stored rows, a view is created or altered, the form row is updated and, on success, the
 * save object is cached. Each failure returns an error response with a rollback, but commit and
 * rollback only happen when this call opened the transaction; the isImport flag only changes how
 * default image settings are handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Returns the header info produced by SaveFormAsync on success. The submitted obj is
        /// changed along the way (ParentFormPropertyId, PropertyHtmlText and property setting
        /// values), so callers should not count on it staying as sent.
        /// </summary>
        public async Task<ActionResponse<Forms.Infos.Form>> SaveNewFormAsync(ActionRequest request, Form obj, bool isImport)
        {
            // Read-side request derived from the caller's request; lookups below go through
            // srequest, while every write goes through request.
            SelectRequest srequest = SelectRequest.FromRequest(request);

            // Resolved from the dependency container; used below for doc property lookups and for
            // creating or altering the form's view.
            var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            // Lists the doc types already linked to the form's installed app; their ids decide
            // below whether a property's doc type needs a new link.
            var appDocType = await doctypeManager.GetAppdoctypeByInstalledAppIdAsync(srequest, obj.FormInstalledAppId);
            List<long> _docTypes = appDocType.Result.Select(p => p.DocTypeId).ToList();
            // docCount is the next free Index for a new app doc type link: with three linked doc
            // types the first new link gets Index 3, the next one 4.
            int docCount = _docTypes.Count;

            // Rejected before any transaction is opened, so nothing is written; only the app doc
            // type lookup above has run by then.
            if (obj.DocTypeId == 0)
            {
                return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Select Any Doctype as Default DocType");
            }
            // Doc type ids linked during this call, so several properties sharing a newly used doc
            // type create only one link.
            List<long> lidocTypeId = new List<long>();
            // requestTrans.StartedLocal tells whether this call opened the transaction; when the
            // caller already had one, every commit and rollback below is skipped and the caller
            // decides the outcome.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    // Attaches the transaction to the read-side request, so reads made through
                    // srequest run in the same transaction as the writes made through request.
                    srequest.Transaction = request.Transaction;

                    // Copy of the submitted header for SaveFormAsync; IsDefaultFormChanged is
                    // always sent as false, and child collections are left out because they are
                    // saved one by one below.
                    Form formReq = new Form
                    {
                        FormId = obj.FormId,
                        DocTypeId = obj.DocTypeId,
                        FormTypeId = obj.FormTypeId,
                        FormName = obj.FormName,
                        JsText = obj.JsText,
                        JsUrl = obj.JsUrl,
                        DefaultJsUrl = obj.DefaultJsUrl,
                        FormJsVariableName = obj.FormJsVariableName,
                        ParentFormId = obj.ParentFormId,
                        FormUniqueId = obj.FormUniqueId,
                        IsDefault = obj.IsDefault,
                        IsDefaultFormChanged = false,
                        ReportId = obj.ReportId,
                        FormInstalledAppId = obj.FormInstalledAppId,
                        EditFormName = obj.EditFormName,
                        SuccessMessage = obj.SuccessMessage,
                        EditFormSuccessMessage = obj.EditFormSuccessMessage,
                        RemoteId=obj.RemoteId,
                        OnSuccessFunction = obj.OnSuccessFunction,
                        TemplateText= obj.TemplateText,
                    };


                    // The header is saved first; the FormId in its result, whether new or
                    // existing, is the parent id for every child row saved afterwards.
                    ActionResponse<Forms.Infos.Form> formResult = await SaveFormAsync(request, formReq);
                    if (formResult.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Form Saving Failed : FormName  - " + obj.FormName+" ,Message: "+ formResult.Message);
                    }

                    // A null result without an error status skips all child work and falls through
                    // to the generic "Failed" response near the end.
                    if (formResult.Result != null)
                    {
                        // Action providers are replaced wholesale: every stored provider of the
                        // form is deleted, then each submitted one is saved. A null or empty list
                        // (else branch) only removes the stored ones.
                        if (obj.ActionProviders != null && obj.ActionProviders.Count > 0)
                        {
                            var actionlist = await GetActionProvidersAsync(srequest, formResult.Result.FormId);
                            if (actionlist.Result != null && actionlist.Result.Count > 0)
                            {
                                if (actionlist != null && actionlist.Result != null && actionlist.Result.Count > 0)
                                {
                                    foreach (var act in actionlist.Result)
                                    {
                                        // A single delete failure aborts the whole save with a
                                        // rollback.
                                        var result = await DeleteActionProvidersAsync(request, act.FormActionProviderId);
                                        if (result.Status == ResponseStatus.Error)
                                        {
                                            if (requestTrans.StartedLocal)
                                                await request.RollbackTransactionAsync();
                                            return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Error while Deleting Action Provider : " + result.Message);
                                        }
                                    }
                                }
                            }
                            foreach (var actdata in obj.ActionProviders)
                            {
                                // Each submitted provider is bound to the saved FormId, whatever
                                // form it was sent with.
                                Ellano.Platform.Forms.Requests.ActionProvider actReq = new Ellano.Platform.Forms.Requests.ActionProvider
                                {

                                    FormId = formResult.Result.FormId,
                                    ActionProviderId = actdata.ActionProviderId,
                                    FormActionProviderId = actdata.FormActionProviderId,
                                    ActionProviderIndex = actdata.ActionProviderIndex,
                                    RemoteId=actdata.RemoteId,
                                    IsActive = actdata.IsActive,

                                };
                                // A failed provider save aborts the whole form save.
                                var actResult = await SaveActionProviderAsync(request, actReq);
                                if (actResult.Status == ResponseStatus.Error)
                                {
                                    if (requestTrans.StartedLocal)
                                        await request.RollbackTransactionAsync();
                                    return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Error while Saving Action Provider : " + actResult.Message);
                                }
                            }
                        }
                        else
                        {
                            var actionlist = await GetActionProvidersAsync(srequest, formResult.Result.FormId);
                            if (actionlist != null && actionlist.Result != null && actionlist.Result.Count > 0)
                            {
                                foreach (var act in actionlist.Result)
                                {
                                    var result = await DeleteActionProvidersAsync(request, act.FormActionProviderId);
                                    if (result.Status == ResponseStatus.Error)
                                    {
                                        if (requestTrans.StartedLocal)
                                            await request.RollbackTransactionAsync();
                                        return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Error while Deleting Action Provider : " + result.Message);
                                    }
                                }
                            }
                        }

                        //Check if the section is excluded from model, delete corresponding section 

                        var sectionslist = await GetSectionsAsync(srequest, formResult.Result.FormId);

                        // Stored sections whose SectionId is not among the submitted ones are
                        // deleted before any section is saved; ids are compared as strings.
                        if (sectionslist.Result != null && sectionslist.Result.Count > 0)
                        {
                            // obj.Sections must not be null; a null list throws at its first use
                            // and ends in the catch block with a rollback.
                            var secdiffids = new HashSet<string>(obj.Sections.Select(p => p.SectionId.ToString())); 

                            var sectioninfo = sectionslist.Result.Where(a => !secdiffids.Contains(a.SectionId.ToString())).ToList();


                            if (sectioninfo != null && sectioninfo.Count > 0)
                            {
                                foreach (var sect in sectioninfo)
                                {
                                    ActionResponse<Forms.Infos.Section> delsecresult = await DeleteSectionAsync(request, sect.SectionId);
                                    if (delsecresult.Status == ResponseStatus.Error)
                                    {
                                        if (requestTrans.StartedLocal)
                                            await request.RollbackTransactionAsync();
                                        return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Deleting Section Failed :" + delsecresult.Message);

                                    }
                                }
                            }

                        }

                        // i gives each section its RowIndex in submitted order, so three sections
                        // get 0, 1 and 2 regardless of the RowIndex the client sent.
                        int i = 0;
                        int fprowindex = 0;
                        //Check if the Form Property is excluded from model, delete corresponding Form Property 
                        var submittedProperties = obj.Sections.SelectMany(c => c.FormPropertiesList.Select(o => o));

                        var formpropinfo = await GetFormPropertyByFormIdAsync(srequest, formResult.Result.FormId);
                        if (formpropinfo.Result != null && formpropinfo.Result.Count > 0)
                        {
                            // Form properties are matched against the submitted properties of all
                            // sections together, so a property moved to another section keeps its
                            // row. Example: stored ids 10, 11, 12 and submitted 10, 12 plus a new
                            // one with id 0 delete only 11.
                            var propdiffids = new HashSet<string>(submittedProperties.Select(p => p.FormPropertyId.ToString()));

                            var propinfo = formpropinfo.Result.Where(a => !propdiffids.Contains(a.FormPropertyId.ToString())).ToList();

                            if (propinfo != null && propinfo.Count > 0)
                            {
                                foreach (var prop in propinfo)
                                {
                                    ActionResponse<Forms.Infos.FormProperty> delresult = await DeleteFormPropertyAsync(request, prop.FormPropertyId);
                                    if (delresult.Status == ResponseStatus.Error)
                                    {
                                        if (requestTrans.StartedLocal)
                                            await request.RollbackTransactionAsync();
                                        return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Deleting FormProperty Failed : " + delresult.Message);

                                    }
                                }
                            }

                        }

                        // Sections are saved in submitted order, each followed directly by its own
                        // properties.
                        foreach (Ellano.Platform.Forms.Requests.Section secdata in obj.Sections)
                        {
                            Ellano.Platform.Forms.Requests.Section secReq = new Ellano.Platform.Forms.Requests.Section
                            {
                                FormId = formResult.Result.FormId,
                                SectionName = secdata.SectionName,
                                SectionId = secdata.SectionId,
                                SectionType = secdata.SectionType,
                                RowIndex = i++,
                                EnableAutoCollapse = secdata.EnableAutoCollapse,
                                HideSection = secdata.HideSection,
                                HyperLinkSection= secdata.HyperLinkSection,
                                RemoteId = secdata.RemoteId,
                                ParentDivId = secdata.ParentDivId
                            };

                            // The saved section's SectionId and SectionName, not the submitted
                            // ones, are used for all of its properties.
                            var sectionSaveResult = await SaveSectionAsync(request, secReq);
                            ActionResponse<Forms.Infos.Section> secResult = sectionSaveResult;
                            if (secResult.Status == ResponseStatus.Error)
                            {
                                if (requestTrans.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Saving Section Failed : " + secResult.Message);
                            }
                            if (secResult.Result != null)
                            {
                                // Properties are saved in submitted order unless the cascading
                                // sort below replaces the list.
                                List<FormProperty> formProps = secdata.FormPropertiesList;

                                // Looks up the cascading autocomplete control by its unique id;
                                // when it exists, the section's properties are grouped by whether
                                // they use that control.
                                var cntrlUniqueId = Resources.Controls.CascadingAutocomplete.ToString();
                                var cascadingControl = await GetControlByUniqueIdAsync(srequest, cntrlUniqueId);
                                var controlInfo = cascadingControl;
                                if (controlInfo.Result != null)
                                {
                                    var listOfProps = secdata.FormPropertiesList.GroupBy(item => item.ControlId == controlInfo.Result.ControlId).Select(group => group.ToList()).ToList();
                                    // Two groups mean the section mixes cascading and other
                                    // properties; only then does SortCascadingPropertiesAsync
                                    // reorder them, and its result replaces the list. A section
                                    // with only one kind keeps its order.
                                    if (listOfProps.Count == 2)
                                    {
                                        var response = await SortCascadingPropertiesAsync(srequest, listOfProps, controlInfo.Result.ControlId);
                                        formProps = response.Result;
                                    }
                                }
                                // A null or empty list, including a null result from the sort,
                                // saves no properties for this section.
                                if (formProps != null && formProps.Count > 0)
                                {
                                    foreach (FormProperty formin in formProps)
                                    {
                                        // Links the property's doc type to the installed app when
                                        // it is non-zero, not linked to the app before and not
                                        // linked earlier in this call. Example: app has doc types
                                        // 5 and 8 (docCount 2); properties using 9, 9 and 12
                                        // create links for 9 with Index 2 and 12 with Index 3.
                                        if (!_docTypes.Contains(formin.DocTypeId) && formin.DocTypeId != 0 && !lidocTypeId.Contains(formin.DocTypeId))
                                        {
                                            // The doc type's ParentDocTypeId is copied onto the
                                            // new link, which is never marked as default.
                                            var tempdoctypes = await doctypeManager.GetDocTypeAsync(srequest, formin.DocTypeId);
                                            AppDoctype appdocReq = new AppDoctype
                                            {
                                                Appdoctypeid = 0,
                                                InstalledAppId = obj.FormInstalledAppId,
                                                Doctypeid = formin.DocTypeId,
                                                ParentDocTypeId = tempdoctypes.Result.ParentDocTypeId,
                                                IsDefault = false,
                                                Index = docCount
                                            };
                                            lidocTypeId.Add(formin.DocTypeId);
                                            docCount++;
                                            await doctypeManager.SaveAppDocTypeSingleAsync(request, appdocReq);
                                        }

                                        // For an existing property its stored row is read before
                                        // it is saved again, so the control it used before can be
                                        // compared with the new one further down; new properties
                                        // (id 0) have no old control.
                                        SelectResponse<Forms.Infos.FormProperty> oldControlInfo = null;
                                        if (formin.FormPropertyId != 0)
                                        {
                                            oldControlInfo = await GetFormPropertyAsync(srequest, formin.FormPropertyId);
                                        }

                                        // For a new property naming a parent, the parent is found
                                        // by FormPropertyName across all submitted sections (first
                                        // match), and its submitted FormPropertyId becomes
                                        // ParentFormPropertyId; no match keeps the submitted
                                        // value.
                                        if (!String.IsNullOrEmpty(formin.ParentFormPropertyName) && formin.FormPropertyId == 0)
                                        {
                                            var parentFormPropertyInfo = obj.Sections
                                                .SelectMany(secList => secList.FormPropertiesList, (secList, formPropList) => new { secList, formPropList })
                                                .Where(a => a.formPropList.FormPropertyName == formin.ParentFormPropertyName)
                                                .Select(a => a.formPropList).FirstOrDefault();

                                            if (parentFormPropertyInfo != null)
                                            {
                                                formin.ParentFormPropertyId = parentFormPropertyInfo.FormPropertyId;
                                            }
                                        }

                                        // Rejects the whole form when any section holds a property
                                        // with the same name but a different DocPropertyId.
                                        // Example: "Amount" bound to doc property 4 and another
                                        // "Amount" bound to 9 fail, while two "Amount" entries
                                        // with the same DocPropertyId pass. Properties saved
                                        // earlier in this call are undone only by the rollback.
                                        foreach (Section sec in obj.Sections)
                                        {
                                            List<FormProperty> uniqueFormProperty = sec.FormPropertiesList.FindAll(y => y.FormPropertyName == formin.FormPropertyName && y.DocPropertyId != formin.DocPropertyId);
                                            if (uniqueFormProperty != null)
                                            {
                                                if (uniqueFormProperty.Count > 0)
                                                {
                                                    if (requestTrans.StartedLocal)
                                                        await request.RollbackTransactionAsync();
                                                    return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", formin.FormPropertyName + " FormProperty found multiple times.");
                                                }
                                            }
                                        }

                                        //Check if the section prop is excluded from model under a single section,  delete  corresponding section property
                                        var sectionprops = await GetSectionPropertiesAsync(srequest, formResult.Result.FormId, secResult.Result.SectionId);

                                        // Stored section properties are matched by name plus
                                        // section name rather than by id. The key set is built
                                        // from the whole submitted section, so it is the same on
                                        // every pass of the property loop, while the stored list
                                        // is read again on each pass.
                                        var Secpropdiffids = new HashSet<string>(secdata.FormPropertiesList.Where(x => x.PropertyType == Forms.Enums.PropertyType.SectionProperty.ToString()).Select(p => p.FormPropertyName.ToString() + "," + secResult.Result.SectionName.ToString()));
                                        // Example: a submitted section property "Header" in
                                        // section "Main" gives the key "Header,Main"; a stored
                                        // "Footer,Main" then gets deleted.
                                        var deletesecpropinfo = sectionprops.Result.Where(a => !Secpropdiffids.Contains(a.SectionPropertyName + "," + a.SectionName)).ToList();


                                        if (deletesecpropinfo != null && deletesecpropinfo.Count > 0)
                                        {
                                            foreach (var delsecprop in deletesecpropinfo)
                                            {
                                                ActionResponse<Forms.Infos.FormProperty> delsecpropresul = await DeleteSectionPropertyAsync(request, delsecprop.SectionPropertyId);
                                                if (delsecpropresul.Status == ResponseStatus.Error)
                                                {
                                                    if (requestTrans.StartedLocal)
                                                        await request.RollbackTransactionAsync();
                                                    // This failure returns the code "error" with the
                                                    // inner message instead of "417".
                                                    return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("error", delsecpropresul.Message);
                                                }
                                            }

                                        }
                                        fprowindex++;
                                        // Properties are split by PropertyType, compared against
                                        // the enum name as a string: section properties get a
                                        // SectionProperty row, all others a FormProperty row with
                                        // provider, setting and validation handling.
                                        if (formin.PropertyType == Forms.Enums.PropertyType.SectionProperty.ToString())
                                        {

                                            var SectionPropertyId = formin.FormPropertyId;
                                            // A new section property (id 0) is first looked up by
                                            // section and name, so one that already exists under
                                            // that name updates its row instead of adding another.
                                            if (SectionPropertyId == 0)
                                            {
                                                var sectionpropinfo = await GetSectionPropertyAsync(srequest, secResult.Result.SectionId, formin.FormPropertyName);
                                                if (sectionpropinfo.Result != null)
                                                {
                                                    SectionPropertyId = sectionpropinfo.Result.SectionPropertyId;

                                                }
                                            }

                                            // Unlike sections, which are renumbered, section
                                            // properties keep the RowIndex sent by the client.
                                            SectionProperty secPropReq = new Ellano.Platform.Forms.Requests.SectionProperty
                                            {
                                                SectionPropertyId = SectionPropertyId,
                                                SectionPropertyName = formin.FormPropertyName,
                                                SectionType = formin.SectionType,
                                                RowIndex = (int)formin.RowIndex,
                                                SectionId = secResult.Result.SectionId,
                                                Width = formin.PropertyWidth,
                                                GroupName = formin.GroupName,
                                                SectionPropertyStatusId = 2,
                                                FormId = formResult.Result.FormId,
                                                RemoteId= formin.RemoteId,
                                            };
                                            await SaveSectionPropertyAsync(request, secPropReq);
                                        }
                                        else
                                        {
                                            // The doc property's ControlJsonText becomes the
                                            // default PropertyHtmlText; a provider result further
                                            // down can replace it before the final value is
                                            // written to the stored row.
                                            var docpropinfo = await docTypeManager.GetDocPropertybyIdAsync(srequest, formin.DocPropertyId);
                                            if (docpropinfo.Result != null)
                                            {
                                                formin.PropertyHtmlText = docpropinfo.Result.ControlJsonText;
                                            }

                                            // Saved with the submitted FormPropertyId (0 for new)
                                            // and tied to the saved form and section; the id in
                                            // its result is what the provider, settings and
                                            // validations below use.
                                            Ellano.Platform.Forms.Requests.FormProperty formpropreq = new Ellano.Platform.Forms.Requests.FormProperty
                                            {
                                                ControlId = formin.ControlId,
                                                FormPropertyId = formin.FormPropertyId,
                                                FormPropertyName = formin.FormPropertyName,
                                                DocPropertyId = formin.DocPropertyId,
                                                FormId = formResult.Result.FormId,
                                                FormPropertyStatusId = 2,
                                                PropertyHtmlText = formin.PropertyHtmlText,
                                                PropertyWidth = formin.PropertyWidth,
                                                IsRequired = formin.IsRequired,
                                                IsSwitch = formin.IsSwitch,
                                                PlaceHolder = formin.PlaceHolder,
                                                LabelName = formin.LabelName,
                                                RowIndex = formin.RowIndex,
                                                DocTypeId = formin.DocTypeId,
                                                IncludedStages = formin.IncludedStages,
                                                ExcludedStages = formin.ExcludedStages,
                                                IncludedRoles = formin.IncludedRoles,
                                                ExcludedRoles = formin.ExcludedRoles,
                                                SectionId = secResult.Result.SectionId,
                                                ParentFormPropertyId = formin.ParentFormPropertyId,
                                                RemoteId = formin.RemoteId,
                                                IsHelp=formin.IsHelp,
                                                HelpText=formin.HelpText,
                                                HelpDisplayType=formin.HelpDisplayType,
                                                ValidationMessage=formin.ValidationMessage,
                                            };
                                            var result = await SaveFormPropertyAsync(request, formpropreq);
                                            if (result.Status == ResponseStatus.Error)
                                            {
                                                if (requestTrans.StartedLocal)
                                                    await request.RollbackTransactionAsync();
                                                return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", result.Message);
                                            }

                                            // The new control's Assembly names the provider class
                                            // that stores control-specific data for this property.
                                            var controlinfo = await GetControlAsync(srequest, formin.ControlId);

                                            //for deleting previous control if there is control changed
                                            if (oldControlInfo != null && oldControlInfo.Result != null && oldControlInfo.Result.ControlId != controlinfo.Result.ControlId)
                                            {
                                                var getOldcontrolinfo = await GetControlAsync(srequest, oldControlInfo.Result.ControlId);

                                                if (!String.IsNullOrEmpty(getOldcontrolinfo.Result.Assembly))
                                                {
                                                    var oldcontrolClass = getOldcontrolinfo.Result.Assembly;

                                                    // reflectionHelper builds the provider from the
                                                    // class name; a null instance skips the step without
                                                    // an error.
                                                    var providerObj = reflectionHelper.Create<Ellano.Platform.Forms.Providers.FormProperty>(oldcontrolClass);

                                                    if (providerObj != null)
                                                    {
                                                        var deleteOldcontrol = await providerObj.DeleteAsync(request, result.Result.FormPropertyId);
                                                        if (deleteOldcontrol.Status == ResponseStatus.Error)
                                                        {
                                                            if (requestTrans.StartedLocal)
                                                                await request.RollbackTransactionAsync();
                                                            return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", deleteOldcontrol.Message);
                                                        }

                                                    }
                                                }

                                            }

                                            if (!String.IsNullOrEmpty(controlinfo.Result.Assembly))
                                            {
                                                var controlClassname = controlinfo.Result.Assembly;
                                                var docPropertyId = formin.DocPropertyId;

                                                var providerObj = reflectionHelper.Create<Ellano.Platform.Forms.Providers.FormProperty>(controlClassname);

                                                if (providerObj != null)
                                                {
                                                    // The provider gets the submitted ControlJsonText
                                                    // with the doc property, form property and form ids;
                                                    // a non-empty string result becomes the property's
                                                    // PropertyHtmlText.
                                                    var controlResult = await providerObj.SaveAsync(request, formin.ControlJsonText, docPropertyId, result.Result.FormPropertyId, formResult.Result.FormId);
                                                    if (controlResult.Status == ResponseStatus.Error)
                                                    {
                                                        if (requestTrans.StartedLocal)
                                                            await request.RollbackTransactionAsync();
                                                        return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", controlResult.Message);
                                                    }
                                                    else
                                                    {
                                                        if (!String.IsNullOrEmpty(controlResult.Result))
                                                        {
                                                            formin.PropertyHtmlText = controlResult.Result;
                                                            // A non-empty result must contain at least one
                                                            // quoted value or the text null, otherwise it is
                                                            // taken as an error message. Example:
                                                            // {"type":"list"} matches, while a plain message
                                                            // such as Invalid source has no quotes and no null,
                                                            // so it is returned as the error with a rollback.
                                                            string pattern = "(?<=\\\")([^\\s,].*?)(?=\\\")|null"; // Regular expression pattern to match values surrounded by double quotes or null

                                                            MatchCollection matches = Regex.Matches(controlResult.Result, pattern);
                                                            if (matches.Count == 0)
                                                            {
                                                                if (requestTrans.StartedLocal)
                                                                    await request.RollbackTransactionAsync();
                                                                return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", controlResult.Result);
                                                            }
                                                        }
                                                    }


                                                }
                                            }

                                            // Reloads the saved row and writes the final
                                            // PropertyHtmlText; precedence is provider result,
                                            // then doc property text, then the submitted value.
                                            var controlJsonResult = await _repository.GetAsync<FormPropertyEntity>(srequest, result.Result.FormPropertyId);
                                            controlJsonResult.PropertyHtmlText = formin.PropertyHtmlText;
                                            await _repository.SaveAsync<FormPropertyEntity>(request, controlJsonResult);

                                            List<PropertySetting> propsettingslist = new List<PropertySetting>();
                                            // Property settings: a non-empty list is saved, while
                                            // an empty or null list deletes every stored setting
                                            // of this form property.
                                            if (formin.PropertySettings != null)
                                            {
                                                if (formin.PropertySettings.Count > 0)
                                                {
                                                    foreach (var propset in formin.PropertySettings)
                                                    {
                                                        // Each setting is bound to the control's property of
                                                        // that name, created if missing, and to the saved
                                                        // FormPropertyId.
                                                        var controlpropinfo = await GetOrCreateControlPropertyAsync(srequest, formin.ControlId, propset.ControlPropertyName);
                                                        // defaultimage values hold a file as JSON. An empty
                                                        // value is stored as an empty string; otherwise the
                                                        // image content is moved into the file store and the
                                                        // value keeps the stored path.
                                                        if (propset.ControlPropertyName == "defaultimage")
                                                        {
                                                            if (!String.IsNullOrEmpty(propset.ControlPropertyValue))
                                                            {
                                                                // On import the incoming FilePath is dropped, so the
                                                                // image is referenced only after being stored again
                                                                // from its FileData; with no FileData the value ends
                                                                // up with no path.
                                                                if (isImport)
                                                                {
                                                                    var imageFileObj = propset.ControlPropertyValue.DeserializeJson<File>();
                                                                    imageFileObj.FilePath = null;
                                                                    propset.ControlPropertyValue = JsonSerializer.Serialize(imageFileObj);
                                                                }
                                                                var imageObj = await PrepareImageObjForPropertySettingsAsync(request, propset);
                                                                // A null result, when the store gave no path, leaves
                                                                // the value as it was after the import step.
                                                                if (imageObj != null) propset.ControlPropertyValue = imageObj.ControlPropertyValue;
                                                            }
                                                            else propset.ControlPropertyValue = "";
                                                        }

                                                        PropertySetting propSetting = new PropertySetting
                                                        {
                                                            PropertySettingId = propset.PropertySettingId,
                                                            ControlPropertyId = controlpropinfo.Result.ControlPropertyId,
                                                            ControlPropertyName = propset.ControlPropertyName,
                                                            FormPropertyId = result.Result.FormPropertyId,
                                                            ControlPropertyValue = propset.ControlPropertyValue,
                                                            RemoteId = propset.RemoteId
                                                        };

                                                        Ellano.Platform.Forms.Requests.PropertySetting propsetreq = propSetting;
                                                        propsettingslist.Add(propsetreq);
                                                    }
                                                    // All settings of the property are saved together in
                                                    // one call after the loop.
                                                    await SavePropertySettingsAsync(request, propsettingslist);
                                                }
                                                else
                                                {
                                                    var propsettinginfo = await GetPropertySettingsAsync(srequest, result.Result.FormPropertyId);
                                                    foreach (var DeleteSettings in propsettinginfo.Result)
                                                    {
                                                        await _repository.DeleteAsync<PropertySettingEntity>(request, DeleteSettings.PropertySettingId);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                var propsettinginfo = await GetPropertySettingsAsync(srequest, result.Result.FormPropertyId);
                                                foreach (var DeleteSettings in propsettinginfo.Result)
                                                {
                                                    await _repository.DeleteAsync<PropertySettingEntity>(request, DeleteSettings.PropertySettingId);
                                                }
                                            }


                                            //Save Validations
                                            if (formin.Validations != null && formin.Validations.Count > 0)
                                            {
                                                //Get Validation By FormPropertyId
                                                var validationinfo = await GetValidationsAsync(srequest, result.Result.FormPropertyId);

                                                //Delete Old Validation with different Validation Id
                                                foreach (var item in validationinfo.Result)
                                                {
                                                    // A stored validation is kept only if a submitted
                                                    // one has its id; FirstOrDefault gives 0 when none
                                                    // does. Example: stored ids 5 and 7 with submitted 5
                                                    // and a new one (id 0) delete 7 and then save 5 and
                                                    // the new one.
                                                    var del = formin.Validations.Where(x => x.ValidationId == item.ValidationId).Select(x => x.ValidationId).FirstOrDefault();
                                                    if (del == 0)
                                                    {
                                                        await _repository.DeleteAsync<ValidationEntity>(request, item.ValidationId);
                                                    }
                                                }

                                                foreach (Validation validation in formin.Validations)
                                                {
                                                    Ellano.Platform.Forms.Requests.Validation validationReq = new Ellano.Platform.Forms.Requests.Validation
                                                    {
                                                        FormPropertyId = result.Result.FormPropertyId,
                                                        RegularExp = validation.RegularExp,
                                                        ErrorMessage = validation.ErrorMessage,
                                                        ValidationType = validation.ValidationType,
                                                        ValidationId = validation.ValidationId,
                                                        RemoteId=validation.RemoteId
                                                    };
                                                    await SaveValidationAsync(request, validationReq);
                                                }
                                            }
                                            else
                                            {
                                                //Get Validation By FormPropertyId
                                                var validationinfo = await GetValidationsAsync(srequest, result.Result.FormPropertyId);
                                                //Delete Validation
                                                foreach (var item in validationinfo.Result)
                                                {
                                                    await _repository.DeleteAsync<ValidationEntity>(request, item.ValidationId);
                                                }
                                            }
                                        }
                                    } // end of formpropertieslist iteration
                                }


                            }

                        }
                        //Prepare FormJson
                        string FormJson = await GetFormJsonAsync(srequest, formResult.Result.FormId);
                        // Built like the form JSON from what is now stored for the form, so both
                        // reflect the deletions and saves made in this call.
                        Forms.Infos.FormSaveObject FormObject = await PrepareFormObjectForSaveAsync(srequest, formResult.Result.FormId);

                        // An empty form JSON fails the whole save with a rollback.
                        if (!String.IsNullOrEmpty(FormJson))
                        {
                            //Update Form 
                            var formForJsonUpdate = await _repository.GetAsync<FormEntity>(srequest, formResult.Result.FormId);
                            formForJsonUpdate.FormJson = FormJson;
                            if (FormObject != null)
                            {
                                // The save object is serialized into the form row only when it
                                // could be built; otherwise the row's previous FormSaveObject
                                // stays.
                                formForJsonUpdate.FormSaveObject = JsonSerializer.Serialize(FormObject);
                            }

                            // The view is created or altered before the form row is written; a
                            // "417" code aborts with a rollback.
                            var res = await docTypeManager.CreateOrAlterViewAsync(request, formResult.Result.FormId, formResult.Result.FormName);


                            if (res.Code== "417")
                            {
                                if (requestTrans.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", res.Message);
                            }

                            await _repository.SaveAsync<FormEntity>(request, formForJsonUpdate);

                            // When the caller owns the transaction nothing is committed here, yet
                            // the cache below is still written.
                            if (requestTrans.StartedLocal)
                                await request.CommitTransactionAsync();

                            if (FormObject != null)
                            {
                                CacheKey cachekey = new CacheKey
                                {
                                    Id = formResult.Result.FormId.ToString(),
                                    UniqueKey = Resources.Variables.CacheUniqueKey,
                                    TenantId = request.Identity.TenantId
                                };
                                // The cache is written only after the view is created and the
                                // form saved and committed. The key is scoped by form id, the
                                // shared cache key and the caller's tenant.
                                cacheHelper.Set(cachekey, FormObject);
                            }

                            // The response carries the header info from SaveFormAsync, not the
                            // entity updated with FormJson.
                            return ActionResponse<Forms.Infos.Form>.CreateSuccessResponse("Form saved successfully", formResult.Result);

                        }
                        else
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Failed in preparing formjson");
                        }
                    }
                    // Reached only when SaveFormAsync gave no result without reporting an error.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Forms.Infos.Form>.CreateErrorResponse("417", "Failed");
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    // Any exception, including one from a null list or lookup result, rolls back
                    // and returns a code built by GetErrorCode from the class name, the method
                    // name and the message.
                    return ActionResponse<Forms.Infos.Form>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Stores the image of a "defaultimage" setting in the file store and gives the setting
        /// back with the stored file's path in place of its content. A value with no file content
        /// (already stored) comes back unchanged; a store that gives no path gives null.
        /// </summary>
        private async Task<Ellano.Platform.Forms.Requests.PropertySetting> PrepareImageObjForPropertySettingsAsync(ActionRequest request, Ellano.Platform.Forms.Requests.PropertySetting propertySetting)
        {
            // ControlPropertyValue is expected to be a File serialized as JSON.
            var imageFile = propertySetting.ControlPropertyValue.DeserializeJson<File>();
            if (imageFile == null || string.IsNullOrEmpty(imageFile.FileData))
                return propertySetting;

            // The file is rebuilt from just its content and name and stored under the caller's
            // tenant.
            var path = await fileHelper.SaveFileAsync(new File(imageFile.FileData, imageFile.FileName), request.Identity.TenantId);
            if (string.IsNullOrEmpty(path))
                return null;
            // Clearing FileData keeps the image content out of the stored setting; the returned
            // path takes its place.
            imageFile.FileData = string.Empty;
            imageFile.FilePath = path;
            propertySetting.ControlPropertyValue = JsonSerializer.Serialize(imageFile);
            return propertySetting;
        }
    }
}
