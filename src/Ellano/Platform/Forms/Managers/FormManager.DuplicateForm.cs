/*
 * Adds form lookups and a duplicate-form action to the form manager. The two lookups narrow a
 * select request's existing filter and fetch one row. Duplication reads the source form, builds an
 * export request for it, and passes that back through import to create the copy.
 */
using Entity = Ellano.Platform.Forms.Infos;
using SelectResponse = Ellano.Platform.Data.SelectResponse;
using SelectRequest = Ellano.Platform.Data.SelectRequest;
using ActionResponse = Ellano.Platform.Data.ActionResponse;
using ActionRequest = Ellano.Platform.Data.ActionRequest;
using Queue = System.Collections.Queue;
using Stack = System.Collections.Stack;
using Ellano.Platform.Managers;
using Ellano.Platform.Entities;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;

namespace Ellano.Platform.Forms.Managers;

internal partial class FormManager : BaseManager, IFormManager
{
    public async Task<SelectResponse<Entity.Form>> GetFormByNameAsyncAsync(SelectRequest srequest, string name)
    {
        // The new condition is ANDed onto the caller's filter, so any filter already on the
        // request still applies.
        var exp = srequest.Filter();
        exp &= Exp.Like(Entity.Form.Property.FormName.ToString(), name);
        srequest.Filter(exp);
        return await GetSingleAsync<Entity.Form>(srequest).ConfigureAwait(false);
    }

    #region "Actions"

    [ActionMethod(AppName = "platform", UniqueName = "ellano_forms__Save_Duplicate_Form", ApiName = "Duplicate Form", PackageName = "ellano", ModuleName = "forms", MethodName = "DuplicateForm", Description = "Save Duplicate Form")]
    public async Task<ActionResponse> DuplicateFormAsync(ActionRequest request, Requests.Form obj)
    {
        // The reads reuse the action's transaction and identity, so they share the transaction
        // that the import uses.
        SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
        var info = await GetFormAsync(srequest, obj.FormId).ConfigureAwait(false);
        // Falls back to 0 when the source form is not found.
        long InstalledAppId = info.Result == null ? 0 : info.Result.FormInstalledAppId;
        var exportformdata = await this.BuildFormRequestAsync(srequest, InstalledAppId, "", obj.FormId, true).ConfigureAwait(false);
        // The built export data goes straight into import. An error response from import is
        // returned unchanged; otherwise a fixed success message is returned.
        var imported = await ImportFormAsync(request, exportformdata.Result, true, false).ConfigureAwait(false);
        if (imported.Status == ResponseStatus.Error)
            return imported;
        return ActionResponse.CreateSuccessResponse($"Duplicate Form Created Successfully");
    }


    public async Task<SelectResponse<Entity.ActionProvider>> GetFormActionAsync(SelectRequest srequest, string UniqueId)
    {
        var exp = srequest.Filter();
        // This is an exact match, unlike the Like comparison used for form names.
        exp &= Exp.Eq(Entity.ActionProvider.Property.UniqueId.ToString(), UniqueId);
        srequest.Filter(exp);
        return await GetSingleAsync<Entity.ActionProvider>(srequest).ConfigureAwait(false);
    }

    #endregion
}
