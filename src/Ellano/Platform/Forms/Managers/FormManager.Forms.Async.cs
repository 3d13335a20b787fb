/*
 * Rebuilds the stored form definitions from the form classes found in the application, then
 * regenerates the JSON for each form. RefreshFormsAsync finds every IForm implementation by
 * reflection and creates an instance of each one. It then upserts the form, its sections, section
 * properties, form properties, property settings and validations. Before each save it looks up the
 * existing row, so a known row's id is passed to the save and a new item is saved with id 0.
 * Stored properties that the class no longer lists are deleted, and once a form's sections are
 * written its JSON is rebuilt and saved. UpdateFormJsonAsync regenerates the JSON for one form and
 * asks the doc type manager to create or alter that form's view, saving the JSON only if that step
 * did not report code 417.
 */
#pragma warning disable CA1062      // In externally visible method, validate parameter is non-null before using it
#pragma warning disable CS0067      // Never used event warning disabled

using Ellano.Core.Helpers;
using System.Web;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using System.Reflection;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Forms.Managers;

internal partial class FormManager : BaseManager, IFormManager
{

    /// <summary>
    /// Exposed as an action that takes no parameters; it returns a plain success message once every
    /// form and its JS text has been processed.
    /// </summary>
    [ActionMethod(ApiName = "refresh forms", AppName = "platform", Description = "refresh forms", UniqueName = "ellano_platform_forms_refreshforms", MethodName = "refreshforms", ModuleName = "forms", PackageName = "ellano")]
    public async Task<ActionResponse> RefreshFormsAsync(ActionRequest request)
    {
        // Every save below runs in this transaction; it is committed at the end only when this
        // call opened it (StartedLocal), so an outer caller that already holds a transaction
        // decides whether the whole refresh is kept.
        using (var requestTrans = await request.BeginTransactionAsync("RefreshFormsAsync", @"/opt/galmelio/ellano/platform.apps/Platform.Apps/Forms/Managers/FormManager.Forms.Async.cs", 715))
        {
            // One select request is shared by all lookups in the method; its Transaction is copied
            // from the request before lookups so that reads can see rows written earlier in the
            // same transaction.
            var srequest = SelectRequest.FromRequest(request);

            var helper = reflectionHelper;

            // Resolved from the dependency container; used to map each form property's DocTypeName
            // to a doc type and to find the matching doc property.
            IDocTypeManager docTypeManager = Ellano.Dependency.DependencyConfig.Resolve<IDocTypeManager>();

            // Each type returned here describes one form to sync; the forms are processed one at a
            // time in the order returned.
            var Providers = helper.FindClassesOfType<IForm>(false);

            foreach (var provider in Providers)
            {
                // Passing true lets Activator use a non-public parameterless constructor, so
                // provider classes need not expose a public one, but they must have a
                // parameterless constructor.
                var formProvider = (IForm)Activator.CreateInstance(provider, true);

                // Event logging is switched off on the shared request so the many saves below are
                // not each logged; it stays off for the rest of this request.
                request.DisableEventLog = true;

                #region Form
                // Starts at 0 and is replaced by the stored id when a form with this provider's
                // UniqueKey already exists; the same lookup-then-save pattern is used for
                // sections, section properties and form properties.
                long FormId = 0;
                srequest.Transaction = request.Transaction;

                // Forms are matched by the provider's UniqueKey as a string, not by FormName, so
                // changing a class's FormName updates the same stored form.
                var forminfo = await GetFormAsync(srequest, formProvider.UniqueKey.ToString());
                if (forminfo.Result != null)
                {
                    FormId = forminfo.Result.FormId;
                }
                // Every form saved here gets DocTypeId 0 and is marked as default with
                // IsDefaultFormChanged false.
                var formReq = new Requests.Form()
                {
                    FormId = FormId,
                    DocTypeId = 0,
                    FormName = formProvider.FormName,
                    DefaultJsUrl = formProvider.DefaultJsUrl,
                    FormJsVariableName = formProvider.FormJsVariableName,
                    FormUniqueId = formProvider.UniqueKey.ToString(),
                    IsDefault = true,
                    IsDefaultFormChanged = false
                };

                // Lookups use srequest while saves use the full request, which carries the
                // transaction and event-log setting.
                var formResult = await SaveFormAsync(request, formReq);

                #endregion

                #region Section
                //  If form successfully inserted / updated then only insert / update sections and properties else nothing
                if (formResult.Result != null && formProvider.Sections != null)
                {

                    // Sections are matched within the form by SectionName, so a renamed section is
                    // saved as another section; nothing in this method deletes sections.
                    foreach (var section in formProvider.Sections)
                    {
                        long SectionId = 0;
                        srequest.Transaction = request.Transaction;

                        var sectioninfo = await GetSectionAsync(srequest, formResult.Result.FormId, section.SectionName);
                        if (sectioninfo.Result != null)
                        {
                            SectionId = sectioninfo.Result.SectionId;
                        }
                        var secReq = new Requests.Section()
                        {
                            FormId = formResult.Result.FormId,
                            SectionName = section.SectionName,
                            SectionId = SectionId,
                            SectionType = (int)section.SectionType,
                        };

                        var sectionResult = await SaveSectionAsync(request, secReq);

                        if (sectionResult.Result != null && section.FormProperties != null)
                        {
                            #region FormProperties

                            // Properties are processed in RowIndex order, e.g. class rows 3, 1, 2
                            // are saved as 1, 2, 3.
                            var formproperties = section.FormProperties.OrderBy(x => x.RowIndex).ToList();
                            var formrelatedprops = await GetFormPropertiesAsync(srequest, formResult.Result.FormId, sectionResult.Result.SectionId);

                            // Keys are "PropertyName,DocTypeName" for every non-section property
                            // in the class, and a stored form property of this section is deleted
                            // when its "DocPropertyName,DocTypeUniqueKey" is not among them. For
                            // example, if the class lists Name/Customer and Email/Customer, a
                            // stored Phone/Customer row is deleted. Matching is exact, so the
                            // class's DocTypeName must equal the stored DocTypeUniqueKey or the
                            // row is dropped.
                            HashSet<string> diffids = new HashSet<string>(formproperties.Where(x => x.PropertyType != PropertyType.SectionProperty).Select(p => p.PropertyName.ToString() + "," + p.DocTypeName.ToString()));
                            var deleteformpropinfo = formrelatedprops.Result.Where(a => !diffids.Contains(a.DocPropertyName + "," + a.DocTypeUniqueKey)).ToList();
                            if (deleteformpropinfo != null)
                            {
                                foreach (var delformprop in deleteformpropinfo)
                                {
                                    // Stale rows are deleted before the remaining properties are
                                    // upserted, so the delete pass never touches a key the class
                                    // still lists.
                                    await DeleteFormPropertyAsync(request, delformprop.FormPropertyId);
                                }
                            }

                            #endregion
                            #region Section Properties

                            var sectionprops = await GetSectionPropertiesAsync(srequest, formResult.Result.FormId, sectionResult.Result.SectionId);
                            // Section properties are keyed by "PropertyName,SectionName" with the
                            // current section's name, so a stored one survives only if the class
                            // still lists a section property of that name in this section.
                            HashSet<string> Secpropdiffids = new HashSet<string>(formproperties.Where(x => x.PropertyType == PropertyType.SectionProperty).Select(p => p.PropertyName.ToString() + "," + section.SectionName.ToString()));
                            var deletesecpropinfo = sectionprops.Result.Where(a => !Secpropdiffids.Contains(a.SectionPropertyName + "," + a.SectionName)).ToList();
                            if (deletesecpropinfo != null)
                            {
                                foreach (var delsecprop in deletesecpropinfo)
                                {
                                    await DeleteSectionPropertyAsync(request, delsecprop.SectionPropertyId);
                                }
                            }

                            #endregion

                            foreach (var formpr in formproperties)
                            {
                                long DocPropertyId = 0;
                                // Section properties skip the doc type and control lookups
                                // entirely; every other property type goes through the doc type
                                // branch below.
                                if (formpr.PropertyType == PropertyType.SectionProperty)
                                {
                                    #region Section Property
                                    long SectionPropertyId = 0;
                                    // Looked up by section id and property name so that an
                                    // existing SectionPropertyId is reused.
                                    var sectionpropinfo = await GetSectionPropertyAsync(srequest, sectionResult.Result.SectionId, formpr.PropertyName);

                                    if (sectionpropinfo.Result != null)
                                    {
                                        SectionPropertyId = sectionpropinfo.Result.SectionPropertyId;
                                    }

                                    var secPropReq = new Requests.SectionProperty()
                                    {
                                        SectionPropertyId = SectionPropertyId,
                                        SectionPropertyName = formpr.PropertyName,
                                        SectionType = (int)formpr.SectionType,
                                        RowIndex = (int)formpr.RowIndex,
                                        SectionId = sectionResult.Result.SectionId,
                                        Width = formpr.Width,
                                        GroupName = formpr.GroupName,
                                        SectionPropertyStatusId = 2,
                                        FormId = formResult.Result.FormId
                                    };

                                    await SaveSectionPropertyAsync(request, secPropReq);
                                    #endregion
                                }
                                else
                                {
                                    #region Form Property
                                    // If DocTypeName matches no doc type, the property is skipped:
                                    // no form property, settings or validations are written for
                                    // it.
                                    var doctypeinfo = await docTypeManager.GetDocTypeAsync(srequest, formpr.DocTypeName);

                                    if (doctypeinfo.Result != null)
                                    {
                                        // A missing control leaves ControlTextJson as an empty
                                        // string and, through the check further down, skips saving
                                        // the form property.
                                        var controlinfo = await GetControlAsync(srequest, formpr.ControlUniqueKey.ToString());
                                        var ControlTextJson = controlinfo.Result?.ControlJson ?? "";
                                        // Spaces are stripped only for the doc property lookup,
                                        // e.g. "First Name" is looked up as "FirstName"; the class
                                        // name itself is kept for labels and the delete keys
                                        // above.
                                        string PropertyName = formpr.PropertyName.Replace(" ", "");

                                        var docpropinfo = await docTypeManager.GetDocPropertyAsync(srequest, doctypeinfo.Result.DocTypeId, PropertyName);

                                        //Update ControlJsonText only if the docproperty exists and control json is created in DB
                                        if (docpropinfo.Result != null && ControlTextJson != "" && string.IsNullOrEmpty(docpropinfo.Result.ControlJsonText)) //If ControlTextJson is Empty updating blank string removes existing JSON in DocProperty
                                        {
                                            //Getting DocPropertyEntity for Updating the Json
                                            var docpropForJsonUpdate = await _repository.GetAsync<DocPropertyEntity>(srequest, docpropinfo.Result.DocPropertyId);
                                            // JSON is copied only into a doc property that has
                                            // none yet, so JSON already stored on a doc property
                                            // is never overwritten here.
                                            docpropForJsonUpdate.ControlJsonText = ControlTextJson;
                                            //Update ControlJsonText only if the docproperty exists and control json is created in DB
                                            await _repository.SaveAsync(request, docpropForJsonUpdate);
                                        }


                                        // doctypeinfo.Result is already known to be non-null, so
                                        // in effect this checks whether the control was found.
                                        if (controlinfo.Result != null && doctypeinfo.Result != null)
                                        {
                                            // DocPropertyId stays 0 for PlainHtml and also for a
                                            // NormalProperty whose doc property was not found, so
                                            // both are saved without a doc property link.
                                            if (formpr.PropertyType == PropertyType.PlainHtml) //If HTML then DocPropertyId will become 0
                                            {
                                                DocPropertyId = 0;
                                            }
                                            if (formpr.PropertyType == PropertyType.NormalProperty && docpropinfo.Result != null) //If Normal Control ,Docproperty will exist as it is editable control
                                            {
                                                DocPropertyId = docpropinfo.Result.DocPropertyId;
                                            }


                                            long FormPropertyId = 0;
                                            srequest.Transaction = request.Transaction;

                                            // The existing row is found by form, doc property, doc
                                            // type and control ids, not by section or row. Two
                                            // class properties that share all four ids, such as
                                            // two PlainHtml blocks with the same control and doc
                                            // type, therefore resolve to the same stored row.
                                            var formpropinfo = await GetFormPropertyAsync(srequest, formResult.Result.FormId, DocPropertyId, doctypeinfo.Result.DocTypeId, controlinfo.Result.ControlId);
                                            if (formpropinfo.Result != null)
                                            {
                                                FormPropertyId = formpropinfo.Result.FormPropertyId;
                                            }

                                            // PropertyHtmlText receives the control's JSON, or an
                                            // empty string when the control has none.
                                            var formpropreq = new Requests.FormProperty()
                                            {
                                                FormPropertyId = FormPropertyId,
                                                FormId = formResult.Result.FormId,
                                                ControlId = controlinfo.Result.ControlId,
                                                DocPropertyId = DocPropertyId,
                                                RowIndex = formpr.RowIndex,
                                                PropertyWidth = formpr.Width,
                                                LabelName = formpr.LabelName,
                                                PlaceHolder = formpr.PlaceHolder,
                                                IsRequired = formpr.IsRequired,
                                                IsSwitch = formpr.IsSwitch,
                                                SectionId = sectionResult.Result.SectionId,
                                                DocTypeId = doctypeinfo.Result.DocTypeId,
                                                PropertyHtmlText = ControlTextJson
                                            };

                                            // The id of the saved form property links the settings
                                            // and validations below to it.
                                            var formPropResult = await SaveFormPropertyAsync(request, formpropreq);

                                            #region PropertySettings
                                            var propsettings = formpr.PropertySettings;

                                            if (propsettings != null)
                                            {
                                                var propsettingslist = new List<Requests.PropertySetting>();
                                                foreach (var propset in propsettings)
                                                {
                                                    // The control property is resolved by the control id
                                                    // and the setting's ControlPropertyName; its id ties
                                                    // the value to that control property.
                                                    var controlpropinfo = await GetOrCreateControlPropertyAsync(srequest, controlinfo.Result.ControlId, propset.ControlPropertyName);

                                                    var propsetreq = new Requests.PropertySetting()
                                                    {
                                                        ControlPropertyId = controlpropinfo.Result.ControlPropertyId,
                                                        FormPropertyId = formPropResult.Result.FormPropertyId,
                                                        ControlPropertyValue = propset.ControlPropertyValue,
                                                    };
                                                    propsettingslist.Add(propsetreq);
                                                }
                                                // All settings for the property are collected first
                                                // and then saved in a single call.
                                                await SavePropertySettingsAsync(request, propsettingslist);
                                            }
                                            #endregion

                                            #region Validations
                                            var validations = formpr.Validations;

                                            if (validations != null)
                                            {
                                                foreach (var validation in validations)
                                                {
                                                    var validationreq = new Requests.Validation()
                                                    {
                                                        ErrorMessage = validation.ErrorMessage,
                                                        ValidationType = validation.ValidationType,
                                                        RegularExp = validation.RegularExp,
                                                        FormPropertyId = formPropResult.Result.FormPropertyId
                                                    };
                                                    // Each validation is saved in its own call, carrying
                                                    // the id of the form property it belongs to.
                                                    var validationres = await SaveValidationAsync(request, validationreq);
                                                }
                                            }
                                            #endregion

                                            // Only a saved form property with status id 2 that
                                            // points at both a real doc property and a control
                                            // writes back to the doc property. In that case the
                                            // doc property takes the control id and the width as
                                            // text, e.g. Width 6 is stored as "6".
                                            if (formPropResult.Result.FormPropertyStatusId == 2 && DocPropertyId != 0 && controlinfo.Result.ControlId != 0)
                                            {
                                                var docpropentity = await _repository.GetAsync<DocPropertyEntity>(srequest, DocPropertyId);

                                                docpropentity.ControlId = controlinfo.Result.ControlId;
                                                docpropentity.PropertyWidth = formpr.Width.ToString();
                                                await _repository.SaveAsync(request, docpropentity);

                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }

                        }
                    }

                    // Runs once per form after all its sections, so the JSON reflects every item
                    // saved above; an empty result leaves the previously stored JSON in place.
                    var FormJson = await GetFormJsonAsync(srequest, formResult.Result.FormId);

                    if (!string.IsNullOrEmpty(FormJson))
                    {
                        //Getting Formentity for Updating the Json
                        var formForJsonUpdate = await _repository.GetAsync<FormEntity>(srequest, formResult.Result.FormId);
                        formForJsonUpdate.FormJson = FormJson;
                        await _repository.SaveAsync(request, formForJsonUpdate);
                    }
                }
                #endregion
            }

            // After every provider has been processed, each form returned here has its JS text
            // rewritten from its current JsText value.
            var allforms = await GetFormsAsync(srequest);
            if (allforms.Result != null && allforms.Result.Count > 0)
            {
                foreach (var form in allforms.Result)
                {
                    await UpdateFormJsTextAsync(request, form.FormId, form.JsText);
                }
            }

            // The commit is skipped when an outer caller owns the transaction.
            if (requestTrans.StartedLocal) await request.CommitTransactionAsync(false, "RefreshFormsAsync", @"/opt/galmelio/ellano/platform.apps/Platform.Apps/Forms/Managers/FormManager.Forms.Async.cs", 975);
        }

        // The response carries only a message; the refreshed forms are not returned.
        return ActionResponse.CreateSuccessResponse("Updated successfully");
    }

    /// <summary>
    /// Exposed as an action with formid as its single parameter.
    /// </summary>
    [ActionMethod(ApiName = "update form json by formid", AppName = "platform", Description = "update form json by formid", UniqueName = "ellano_platform_forms_updateformjsonbyformid", MethodName = "updateformjson", ModuleName = "forms", PackageName = "ellano", ParamName1 = "formid")]
    public async Task<ActionResponse<Infos.Form>> UpdateFormJsonAsync(ActionRequest request, long formId)
    {
        // Any exception is turned into an error response rather than thrown.
        try
        {

            // Commit and rollback below happen only when this call opened the transaction.
            using (var requestTrans = await request.BeginTransactionAsync("UpdateFormJsonAsync", @"/opt/galmelio/ellano/platform.apps/Platform.Apps/Forms/Managers/FormManager.Forms.Async.cs", 986))
            {
                var srequest = SelectRequest.FromRequest(request);
                IDocTypeManager docTypeManager = Ellano.Dependency.DependencyConfig.Resolve<IDocTypeManager>();

                //Get Form Info
                var formInfo = await GetFormAsync(srequest, formId);

                //Get Form Json
                var FormJson = await GetFormJsonAsync(srequest, formId);

                // A null or empty JSON takes the else branch: rollback and a 417 "Failed in
                // preparing formjson" response.
                if (!string.IsNullOrEmpty(FormJson))
                {

                    //Getting Formentity for Updating the Json
                    var formForJsonUpdate = await _repository.GetAsync<FormEntity>(srequest, formId);
                    // FormJson is set only in memory here; nothing is written until the view step
                    // below succeeds.
                    formForJsonUpdate.FormJson = FormJson;


                    // The view is created or altered before the JSON is saved, so a 417 from this
                    // step rolls back and leaves the stored JSON unchanged.
                    var res = await docTypeManager.CreateOrAlterViewAsync(request, formInfo.Result.FormId, formInfo.Result.FormName);
                    // Only code "417" is treated as failure; any other code from the view step
                    // continues to the save.
                    if (res.Code == "417")
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync("UpdateFormJsonAsync", @"/opt/galmelio/ellano/platform.apps/Platform.Apps/Forms/Managers/FormManager.Forms.Async.cs", 1000);
                        return ActionResponse<Infos.Form>.CreateErrorResponse("417", res.Message);
                    }

                    //Updating FormJson
                    await _repository.SaveAsync(request, formForJsonUpdate);


                    // The commit follows the save, so the view change and the new JSON are kept
                    // together.
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync("UpdateFormJsonAsync", @"/opt/galmelio/ellano/platform.apps/Platform.Apps/Forms/Managers/FormManager.Forms.Async.cs", 1004);

                    // Returns the form info that was read before the JSON update.
                    return ActionResponse<Infos.Form>.CreateSuccessResponse("Form saved successfully", formInfo.Result);
                }
                else if (requestTrans.StartedLocal) await request.RollbackTransactionAsync("UpdateFormJsonAsync", @"/opt/galmelio/ellano/platform.apps/Platform.Apps/Forms/Managers/FormManager.Forms.Async.cs", 1010);

                // Reached only when the JSON is empty; the rollback just above runs only if this
                // call started the transaction.
                return ActionResponse<Infos.Form>.CreateErrorResponse("417", "Failed in preparing formjson");
            }
        }
        catch (Exception ex)
        {
            // The error code is built by GetErrorCode from the class name, the current method name
            // and the exception message, and the message is also returned as the error text.
            return ActionResponse<Infos.Form>.CreateErrorResponse(GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod()!.Name, ex.Message.ToString()), ex.Message.ToString());
        }
    }
}
