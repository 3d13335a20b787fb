/*
 * Provides the section-level data operations of the form manager. Lookups of sections, section
 * properties and sub forms work by putting equality filters on a SelectRequest. Save actions load
 * an existing entity by id or mark a new one, merge the request's non-empty values over the stored
 * ones, persist through _repository and re-read the row as an info object. Section deletion calls
 * the deleting hook, removes the section's properties and form properties, then the section
 * itself, commits, and calls the deleted hook. Each transactional method commits or rolls back
 * only when its own BeginTransactionAsync started the transaction, so an outer caller's
 * transaction stays with that caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Delegates;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Req = Ellano.Platform.Forms.Requests;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager
    {
        /// <summary>
        /// Looks up one section by form id and section name, narrowing whatever filter the caller
        /// already set.
        /// </summary>
        public async Task<SelectResponse<Infos.Section>> GetSectionAsync(SelectRequest request, long FormId, string SectionName)
        {
            // The existing filter is read, ANDed with both equality conditions and written back. A
            // caller's own condition therefore narrows the match further instead of being lost,
            // and the request keeps this combined filter if it is reused afterwards.
            var exp = request.Filter();
            exp &= Exp.And(Exp.Eq(Infos.Section.Property.FormId.ToString(), FormId), Exp.Eq(Infos.Section.Property.SectionName.ToString(), SectionName));
            request.Filter(exp);

            // Callers in this file treat a null Result as meaning no matching section.
            return await base.GetSingleAsync<Infos.Section>(request);
        }

        /// <summary>
        /// Keys only on the section property id, ANDed onto the existing filter.
        /// SaveSectionPropertyAsync uses it to re-read a saved row, and DeleteSectionPropertyAsync
        /// uses it to check that the row exists.
        /// </summary>
        public async Task<SelectResponse<Infos.SectionProperty>> GetSectionPropertyAsync(SelectRequest request, long SectionPropertyId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Infos.SectionProperty.Property.SectionPropertyId.ToString(), SectionPropertyId);
            request.Filter(exp);

            return await base.GetSingleAsync<Infos.SectionProperty>(request);
        }

        /// <summary>
        /// Finds a property by its name within one section, keeping the caller's filter as an extra
        /// condition.
        /// </summary>
        public async Task<SelectResponse<Infos.SectionProperty>> GetSectionPropertyAsync(SelectRequest request, long SectionId, string SectionPropertyName)
        {
            var exp = request.Filter();
            exp &= Exp.And(Exp.Eq(Infos.SectionProperty.Property.SectionId.ToString(), SectionId), Exp.Eq(Infos.SectionProperty.Property.SectionPropertyName.ToString(), SectionPropertyName));
            request.Filter(exp);

            return await base.GetSingleAsync<Infos.SectionProperty>(request);
        }

        /// <summary>
        /// Unlike the other overloads, this one replaces the request's filter with a single section
        /// id condition. Conditions left on a reused request therefore do not restrict the list,
        /// and DeleteSectionAsync gets every property of the section.
        /// </summary>
        public async Task<SelectResponse<List<Infos.SectionProperty>>> GetSectionPropertiesAsync(SelectRequest request, long SectionId)
        {

            request.Filter(Exp.Eq(Infos.SectionProperty.Property.SectionId.ToString(), SectionId));
            return await base.GetListAsync<Infos.SectionProperty>(request);
        }

        /// <summary>
        /// Both ids must match, so a section id that belongs to a different form yields no rows.
        /// </summary>
        public async Task<SelectResponse<List<Infos.SectionProperty>>> GetSectionPropertiesAsync(SelectRequest request, long FormId, long SectionId)
        {
            var exp = request.Filter();
            exp &= Exp.And(Exp.Eq(Infos.SectionProperty.Property.FormId.ToString(), FormId), Exp.Eq(Infos.SectionProperty.Property.SectionId.ToString(), SectionId));
            request.Filter(exp);
            return await base.GetListAsync<Infos.SectionProperty>(request);
        }

        /// <summary>
        /// Creates or updates a section. A SectionId of 0 inserts a new row, while any other id
        /// must already exist or the call fails with 417 before anything is written.
        /// </summary>
        [ActionMethod(ApiName = "save section", AppName = "platform", Description = "save section", UniqueName = "ellano_platform_forms_savesection", MethodName = "SaveSection", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<Infos.Section>> SaveSectionAsync(ActionRequest request, Req.Section obj)
        {
            // Reads go through this select request built from the action request, and writes take
            // the action request itself.
            SelectRequest srequest = SelectRequest.FromRequest(request);

            // Stays 0 for a new section. For an update it takes the loaded entity's id and is
            // written back onto the entity before saving.
            long SectionId = 0;

            var sectionEntity = new Entities.SectionEntity();

            // StartedLocal is true only when this call opened the transaction. Every exit path
            // checks it, so a transaction opened by an outer caller is left for that caller to
            // commit or roll back.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                if (obj.SectionId == 0)
                {
                    sectionEntity.__IsNewEntity = true;
                }
                else
                {
                    // The blank entity is replaced by the stored one, so any field the request
                    // leaves unset keeps its stored value.
                    sectionEntity = await _repository.GetAsync<Entities.SectionEntity>(srequest, obj.SectionId);
                    if (sectionEntity != null)
                    {
                        SectionId = sectionEntity.__Id;
                        sectionEntity.__IsNewEntity = false;
                    }
                    else
                    {

                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();

                        return ActionResponse<Infos.Section>.CreateErrorResponse("417", "Section Does not Exist");
                    }

                }

                sectionEntity.__Id = SectionId;
                // Merge rule: an empty string or a zero in the request keeps the current value.
                // For example, a stored RowIndex of 3 with a request RowIndex of 0 stays 3, while
                // a request value of 5 gives 5. Through this method these fields can never be set
                // to zero or empty. For a new section, the current value is whatever a fresh
                // SectionEntity holds.
                sectionEntity.SectionName = !string.IsNullOrEmpty(obj.SectionName) ? obj.SectionName : sectionEntity.SectionName;
                sectionEntity.SectionType = obj.SectionType != 0 ? obj.SectionType : sectionEntity.SectionType;
                sectionEntity.FormId = obj.FormId != 0 ? obj.FormId : sectionEntity.FormId;
                sectionEntity.RowIndex = obj.RowIndex != 0 ? obj.RowIndex : sectionEntity.RowIndex;
                // These three flags and ParentDivId are copied as they arrive, with no
                // keep-if-empty rule. An update that leaves them at their defaults overwrites the
                // stored values.
                sectionEntity.EnableAutoCollapse = obj.EnableAutoCollapse;
                sectionEntity.HideSection = obj.HideSection;
                sectionEntity.HyperLinkSection = obj.HyperLinkSection;
                sectionEntity.ParentDivId = obj.ParentDivId;
                sectionEntity.remoteid = !string.IsNullOrEmpty(obj.RemoteId) ? obj.RemoteId : sectionEntity.remoteid;
                // Saving with the action request keeps the write inside the transaction opened
                // above.
                var result = await _repository.SaveAsync(request, sectionEntity);
                // A Success status re-reads the section and commits. AlreadyExist commits and
                // returns a success response with a null result. Any other status rolls back and
                // returns 417.
                if (result.Status == ResponseStatus.Success)
                {
                    // The returned entity carries the id assigned on insert, which the re-read
                    // below needs.
                    sectionEntity = result.Result;

                    // The by-id overload replaces srequest's filter, so conditions from earlier
                    // reads do not hide the saved row.
                    var Sectioninfo = await GetSectionAsync(srequest, sectionEntity.__Id);
                    // Even when the re-read finds nothing, the save is committed and the caller
                    // gets a null result.
                    if (Sectioninfo.Result == null)
                    {
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();

                        return ActionResponse<Infos.Section>.CreateSuccessResponse("Section Save Failed", null);
                    }
                    else
                    {
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();

                        return ActionResponse<Infos.Section>.CreateSuccessResponse("Section Save Successfuly", Sectioninfo.Result);
                    }
                }
                else if (result.Status == ResponseStatus.AlreadyExist)
                {
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<Infos.Section>.CreateSuccessResponse("Section Save Failed", null);
                }

                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();

                return ActionResponse<Infos.Section>.CreateErrorResponse("417", "Section Save failed");
            }

        }

        /// <summary>
        /// Creates or updates a section property with the same flow as SaveSectionAsync. Id 0
        /// inserts, an unknown id gives 417, and zero or empty request values keep the stored ones.
        /// </summary>
        [ActionMethod(ApiName = "save sectionproperty", AppName = "platform", Description = "save sectionproperty", UniqueName = "ellano_platform_forms_savesectionproperty", MethodName = "SaveSectionProperty", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<Infos.SectionProperty>> SaveSectionPropertyAsync(ActionRequest request, Req.SectionProperty obj)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var selectRequest = SelectRequest.FromRequest(request);

                // Starts as a new entity and is replaced by the stored one when an id is supplied.
                var entity = new SectionPropertyEntity();

                long SectionPropertyId = 0;

                if (obj.SectionPropertyId == 0)
                {
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<SectionPropertyEntity>(selectRequest, obj.SectionPropertyId);
                    if (entity != null)
                    {
                        SectionPropertyId = entity.__Id;
                        entity.__IsNewEntity = false;
                    }
                    else
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();

                        return ActionResponse<Infos.SectionProperty>.CreateErrorResponse("417", "SectionProperty Does not Exist");
                    }

                }

                // Same merge rule as for sections: a stored Width of 120 with a request Width of 0
                // stays 120.
                entity.__Id = SectionPropertyId;
                entity.SectionPropertyName = !string.IsNullOrEmpty(obj.SectionPropertyName) ? obj.SectionPropertyName : entity.SectionPropertyName;
                entity.SectionType = obj.SectionType != 0 ? obj.SectionType : entity.SectionType;
                entity.SectionId = obj.SectionId != 0 ? obj.SectionId : entity.SectionId;
                entity.GroupName = !string.IsNullOrEmpty(obj.GroupName) ? obj.GroupName : entity.GroupName;
                entity.Width = obj.Width != 0 ? obj.Width : entity.Width;
                entity.RowIndex = obj.RowIndex != 0 ? obj.RowIndex : entity.RowIndex;
                entity.SectionPropertyStatusId = obj.SectionPropertyStatusId != 0 ? obj.SectionPropertyStatusId : entity.SectionPropertyStatusId;
                entity.FormId = obj.FormId != 0 ? obj.FormId : entity.FormId;
                entity.remoteid = !string.IsNullOrEmpty(obj.RemoteId) ? obj.RemoteId : entity.remoteid;
                var result = await _repository.SaveAsync(request, entity);

                // Only Success commits. Every other status, AlreadyExist included, rolls back and
                // returns 417.
                if (result.Status == ResponseStatus.Success)
                {
                    entity = result.Result;
                    // This overload ANDs the id onto selectRequest's current filter. Its Result is
                    // returned as is, even when null.
                    var secpropresultInfo = await GetSectionPropertyAsync(selectRequest, entity.__Id);
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<Infos.SectionProperty>.CreateSuccessResponse("SectionProperty Saved successfully", secpropresultInfo.Result);

                }

                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();

                return ActionResponse<Infos.SectionProperty>.CreateErrorResponse("417", "Failed Saving SectionProperty ");
            }

        }

        /// <summary>
        /// Deletes a section and the rows that depend on it inside one transaction, with hooks
        /// before and after the deletion.
        /// </summary>
        public async Task<ActionResponse<Infos.Section>> DeleteSectionAsync(ActionRequest request, long SectionId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);

                    // The by-id lookup replaces srequest's filter. A section that is not found
                    // rolls back when local and returns 417.
                    var sectioninfo = await GetSectionAsync(srequest, SectionId);
                    if (sectioninfo.Result != null)
                    {
                        // This snapshot is built from the stored section before anything is
                        // deleted, and the same object goes to both hooks. It carries the name,
                        // the three flags, the form id, the type and the id.
                        var sectionRequest = sectioninfo.Result != null ? new Req.Section
                        {
                            SectionName = sectioninfo.Result.SectionName,
                            EnableAutoCollapse = sectioninfo.Result.EnableAutoCollapse,
                            HideSection = sectioninfo.Result.HideSection,
                            HyperLinkSection = sectioninfo.Result.HyperLinkSection,
                            FormId = sectioninfo.Result.FormId,
                            SectionType = (int)sectioninfo.Result.SectionType,
                            SectionId = sectioninfo.Result.SectionId
                        } : null;
                        // The deleting hook can stop the deletion. An Error status rolls back and
                        // returns the hook's message before any row has been removed.
                        var deleResult = FormDelegates._OnSectionDeleting(request, sectionRequest);
                        if (deleResult.Status == ResponseStatus.Error)
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();

                            return ActionResponse<Infos.Section>.CreateErrorResponse("error", deleResult.Message);
                        }

                        // Each of the section's properties is deleted one by one through the
                        // repository, using its SectionPropertyId.
                        var sectionpropinfo = await GetSectionPropertiesAsync(srequest, SectionId);
                        if (sectionpropinfo.Result != null)
                            if (sectionpropinfo.Result.Count > 0)
                            {
                                foreach (var secprop in sectionpropinfo.Result)
                                {
                                    await _repository.DeleteAsync<SectionPropertyEntity>(request, secprop.SectionPropertyId);
                                }
                            }

                        // Form properties are deleted through DeleteFormPropertyAsync, not
                        // directly in the repository. An Error from any one of them rolls back the
                        // whole deletion when this call owns the transaction, including section
                        // properties already removed.
                        var formProperties = await GetFormPropertiesBySectionIdAsync(srequest, SectionId);
                        // The pattern passes only when the response is non-null, its Result is
                        // non-null and the list holds at least one item.
                        if (formProperties is not null and { Result.Count: > 0 })
                        {
                            for (int i = 0; i < formProperties.Result.Count; i++)
                            {
                                var deleteFormProperty = await DeleteFormPropertyAsync(request, formProperties.Result[i].FormPropertyId);
                                if (deleteFormProperty.Status == ResponseStatus.Error)
                                {
                                    if (requestTrans.StartedLocal)
                                        await request.RollbackTransactionAsync();
                                    return ActionResponse<Infos.Section>.CreateErrorResponse("Error While Deleting Section :- FormProperty ", deleteFormProperty.Message);
                                }
                            }
                        }

                        // The section row is removed last, after its section properties and form
                        // properties.
                        await _repository.DeleteAsync<SectionEntity>(request, SectionId);

                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();


                        // The deleted hook receives the same snapshot. An Error status from it is
                        // returned as an error response carrying the hook's message.
                        var deletedResult = FormDelegates._OnSectionDeleted(request, sectionRequest);
                        if (deletedResult.Status == ResponseStatus.Error)
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<Infos.Section>.CreateErrorResponse("error", deletedResult.Message);
                        }

                        return ActionResponse<Infos.Section>.CreateSuccessResponse("Section Deleted Successfully");
                    }
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Infos.Section>.CreateErrorResponse("417", "Section Does Not Exist");
                }
                catch (System.Exception ex)
                {
                    // Any exception from the steps above rolls back when the transaction is local,
                    // and its message is returned as an error response.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Infos.Section>.CreateErrorResponse("error", ex.Message);
                }

            }

        }

        public async Task<ActionResponse<Infos.SectionProperty>> DeleteSectionPropertybyIdAsync(ActionRequest request, long SectionPropertyId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<Infos.SectionProperty>.CreateSuccessResponse("SectionProperty Deleted Successfully");
                }
                catch (System.Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Infos.SectionProperty>.CreateErrorResponse("1", "Error : " + ex.Message);
                }
            }

        }

        /// <summary>
        /// Deletes one section property by id and reports the outcome as a FormProperty-typed
        /// response.
        /// </summary>
        public async Task<ActionResponse<Infos.FormProperty>> DeleteSectionPropertyAsync(ActionRequest request, long SectionPropertyId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                //delete sectionproperty

                var secpropinfo = await GetSectionPropertyAsync(srequest, SectionPropertyId);
                // A missing id is not treated as an error. The call commits and reports success,
                // so repeating the delete for a row already gone still succeeds.
                if (secpropinfo.Result != null)
                {
                    // Deletes by the id read back from the stored row. An Error status rolls back
                    // and returns 417.
                    var result = await _repository.DeleteAsync<SectionPropertyEntity>(request, secpropinfo.Result.SectionPropertyId);
                    if (result.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();

                        return ActionResponse<Infos.FormProperty>.CreateErrorResponse("417", "failed in deleting sectionproperty");
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<Infos.FormProperty>.CreateSuccessResponse("success");

                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                return ActionResponse<Infos.FormProperty>.CreateSuccessResponse("success");

            }

        }

        /// <summary>
        /// Finds the sub form attached to a form property. This replaces any filter already on the
        /// request.
        /// </summary>
        public async Task<SelectResponse<Infos.SubForm>> GetSubFormByFormPropertyIdAsync(SelectRequest request, long FormPropertyId)
        {
            request.Filter(Exp.Eq(Infos.SubForm.Property.FormPropertyId.ToString(), FormPropertyId));

            return await base.GetSingleAsync<Infos.SubForm>(request);
        }

        public async Task<SelectResponse<Infos.SubForm>> GetSubFormAsync(SelectRequest request, long SubFormId)
        {
            // Finds a sub form by its own id, also replacing the existing filter.
            request.Filter(Exp.Eq(Infos.SubForm.Property.SubFormId.ToString(), SubFormId));

            return await base.GetSingleAsync<Infos.SubForm>(request);
        }

        /// <summary>
        /// Finds the sub form that links a given child form to a given parent form, ANDed with the
        /// caller's filter.
        /// </summary>
        public async Task<SelectResponse<Infos.SubForm>> GetSubFormAsync(SelectRequest request, long ChildFormId, long ParentFormId)
        {
            var exp = request.Filter();
            exp &= Exp.And(Exp.Eq(Infos.SubForm.Property.ChildFormId.ToString(), ChildFormId), Exp.Eq(Infos.SubForm.Property.ParentFormId.ToString(), ParentFormId));
            request.Filter(exp);

            return await base.GetSingleAsync<Infos.SubForm>(request);
        }

        /// <summary>
        /// Lists the sub forms under one parent form for one form property. Both ids must match,
        /// and the caller's filter is replaced.
        /// </summary>
        public async Task<SelectResponse<List<Infos.SubForm>>> GetSubFormByParentAsync(SelectRequest request, long ParentFormId, long FormPropertyId)
        {
            request.Filter(Exp.And(Exp.Eq(Infos.SubForm.Property.ParentFormId.ToString(), ParentFormId),
                Exp.Eq(Infos.SubForm.Property.FormPropertyId.ToString(), FormPropertyId)));

            return await base.GetListAsync<Infos.SubForm>(request);
        }

    

        public async Task<SelectResponse<List<Infos.Section>>> GetSectionsAsync(SelectRequest request, long FormId)
        {
            // The caller's filter is kept and ANDed with the form id condition, so the returned
            // list holds only that form's sections that also meet the caller's conditions.
            request.Filter(request.Filter() & Exp.Eq(Infos.Section.Property.FormId.ToString(), FormId));
            return await GetListAsync<Infos.Section>(request);
        }

        /// <summary>
        /// Section by id with the filter replaced. SaveSectionAsync uses it to re-read a saved
        /// section, and DeleteSectionAsync uses it to check that the section exists.
        /// </summary>
        public async Task<SelectResponse<Infos.Section>> GetSectionAsync(SelectRequest request, long SectionId)
        {
            request.Filter(Exp.Eq(Infos.Section.Property.SectionId.ToString(), SectionId));
            return await GetSingleAsync<Infos.Section>(request);
        }
}
}
