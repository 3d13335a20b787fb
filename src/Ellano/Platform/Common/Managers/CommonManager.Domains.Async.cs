/*
 * Creates or updates a domain record from the request's DomainId and DomainUrl inside a request
 * transaction. A zero DomainId with a non-empty URL is first checked against existing domains so
 * that a duplicate URL is refused. A non-zero DomainId updates that record. The transaction is
 * committed or rolled back here only if this call opened it.
 */
using Ellano.Data.Expressions;

using System.Threading.Tasks;
using System;
using Ellano.Platform.Common.Infos;

using Ellano.Platform.Data;
using Ellano.Platform.Common.Resources;
using Ellano.Data.Enums;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Entities;
using Ellano.Platform.Managers;

using Ellano.Platform.Common.Requests;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {


        [ActionMethod(ApiName = "savedomain", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "savedomain", Description = "To Save Domain")]
        public async Task<ActionResponse> SaveDomainAsync(ActionRequest request, Requests.Domain data)
        {
            RequestTransaction requestTrans = null;
            try
            {

                request.IsCommonRequest = true;
                var sRequest = SelectRequest.FromRequest(request);

                using (requestTrans = await request.BeginTransactionAsync())
                {

                    var entity = new DomainsEntity();
                    if (data.DomainId == 0)
                    {
                        if (!string.IsNullOrEmpty(data.DomainUrl))
                        {
                            var info = await GetDomainsByUrlAsync(sRequest, data.DomainUrl);
                            if (info.Result != null)
                            {
                                // A zero DomainId whose URL already resolves to a domain returns
                                // "417" before anything is saved.
                                return ActionResponse.CreateErrorResponse("417", "Domain Already Exist");
                            }
                            entity = new DomainsEntity() { __IsNewEntity = true };
                        }
                    }
                    else
                    {
                        // A non-zero id marks that existing record for update, and no
                        // duplicate-URL check is made on this path.
                        entity.__Id = data.DomainId;
                        entity.__IsNewEntity = false;
                    }
                    entity.DomainUrl = data.DomainUrl;

                    var domaininfo = await _repository.SaveAsync<DomainsEntity>(request, entity);

                    if (domaininfo.Status == ResponseStatus.Error)
                    {
                        // Rollback happens only when this call started the transaction, so an
                        // outer caller's transaction is left for that caller to handle.
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "Domain Saving Failed ");
                    }


                    entity = domaininfo.Result;

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync(false);
                }
            }
            catch (Exception ex)
            {
                // requestTrans is still null if the exception came before or during
                // BeginTransactionAsync, and the null check keeps a second exception from being
                // thrown here.
                if (requestTrans != null && requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("Domain Saving Failed :", ex.Message);
            }
            return ActionResponse.CreateSuccessResponse("Domain Saved Sucessfully");
        }

    }
}
