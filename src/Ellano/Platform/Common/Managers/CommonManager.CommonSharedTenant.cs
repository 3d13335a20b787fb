/*
 * Records that the caller's tenant may use another tenant's data by inserting a row into the
 * shared-tenant table, then returns that other tenant. The request is flagged as a common request
 * before the select request is built from it, and the flag is cleared only after a successful save
 * and read-back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Common.Managers;

internal partial class CommonManager : BaseManager, ICommonManager
{
    public async Task<ActionResponse<Tenant>> SaveCommonSharedTenantAsync(ActionRequest request, long fromTenantId)
    {
        request.IsCommonRequest = true;

        var selectRequest = SelectRequest.FromRequest(request);
        // Id 0 together with IsNewEntity and IsIdentity makes the save an insert whose key the
        // database generates.
        var entityOptions = new EntityOptions
        {
            IsIdentity = true,
            IsNewEntity = true,
            TableName = "ellanocommon_sharedtenants",
            PkColumn = "sharedtenantid",
            IsExcludeFromAudit = false,
            Id = 0
        };

        dynamic insertParams = new Dictionary<string, object>();
        insertParams.Add("fromtenantid", fromTenantId);
        // The share runs from fromTenantId to the calling identity's own tenant.
        insertParams.Add("totenantid", request.Identity.TenantId);
        insertParams.Add("versionguid", Guid.NewGuid().ToString());
        insertParams.Add("statusid", 1);
        insertParams.Add("createddate", DateTime.Now);
        insertParams.Add("createdby", 1);
        insertParams.Add("lastupdateddate", DateTime.Now);
        insertParams.Add("lastupdatedby", 1);

        // The location, source, owner, remote and tenant columns are filled with zero or empty
        // values.
        insertParams.Add("latid", 0d);
        insertParams.Add("lngid", 0d);
        insertParams.Add("sourceid", 0);
        insertParams.Add("ownerid", 0);
        insertParams.Add("remoteid", "");
        insertParams.Add("tenantid", 0);

        insertParams.Add("lastsynceddate", DateTime.Now);
        insertParams.Add("ipaddress", "");
        insertParams.Add("deviceid", 0);

        ActionResponse response = await _repository.SaveAsync(request, entityOptions, insertParams);

        // Any save status other than Success stops here; only Success goes on to the read-back.
        if (response.Status == ResponseStatus.NotFound)
            return ActionResponse<Tenant>.CreateErrorResponse("404", response.Message);
        if (response.Status != ResponseStatus.Success)
            return ActionResponse<Tenant>.CreateErrorResponse(response.Status.ToString(), response.Message);

        // Reads back the source tenant rather than the new share row, and its result is returned
        // without checking the select status.
        SelectResponse<Tenant> selectResponse = await GetTenantAsync(selectRequest, fromTenantId);

        request.IsCommonRequest = false;

        return ActionResponse<Tenant>.CreateSuccessResponse("Common Shared Tenants Data Saved Successfully",
            selectResponse.Result);
    }
}
