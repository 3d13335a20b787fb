/*
 * Registers a new user together with a new tenant of their own, as a child of the caller's tenant,
 * in one request transaction. SaveCommonDBData_ApiAsync saves the user through IUserManager, then
 * the tenant, then a parent-child ConnectedTenant link, then a default UserTenant mapping, feeding
 * ids from earlier results into later steps. The first step that reports an error ends the method
 * with that step's code, and the later steps are skipped. The caller's Identity.TenantId is
 * captured on entry and put back on every exit.
 */
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Managers;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Response = Ellano.Platform.Data.Response;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : BaseManager, ICommonManager
    {
        /// <summary>
        /// userObj supplies the contact details, password, names and industry. The returned
        /// RegisteredTenantUser combines the saved user's fields with the new tenant's id, short
        /// code and name.
        /// </summary>
        public async Task<ActionResponse<RegisteredTenantUser>> SaveCommonDBData_ApiAsync(ActionRequest request, RegisterTenantUser userObj)
        {
            //Creating TenantUser in parent tenant
            long ParentTenant = request.Identity.TenantId;
            // StartedLocal is checked below before any commit or rollback, so a transaction this
            // method did not start is left to whoever started it.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    // The login name is generated rather than taken from the input: a 36-character
                    // GUID string minus its four hyphens gives 32 characters, and the same value
                    // is passed to the constructor and to UserName.
                    string userName = Guid.NewGuid().ToString().Replace("-", "");
                    Requests.User userRequest = new Requests.User(userObj.ContactNumber, userName, userObj.Password, userObj.TenantId)
                    {
                        FirstName = userObj.FirstName,
                        LastName = userObj.LastName,
                        Email = userObj.Email,
                        EmailConfirmed = userObj.EmailConfirmed,
                        ContactNumberConfirmed = userObj.ContactNumberConfirmed,
                        UserName = userName,
                        TenantId = userObj.TenantId
                    };
                    IUserManager userManager = DependencyConfig.Resolve<IUserManager>();
                    ActionResponse<Ellano.Platform.Common.Infos.User> userInfo = await userManager.SaveUserAsync(request, userRequest);

                    // Each save result is checked before the next step runs. On error, the step's
                    // code is returned with a fixed message, no commit is made, and the finally
                    // block restores the tenant.
                    if (userInfo.Status == ResponseStatus.Error)
                        return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(userInfo.Code, "Common User Save Failed");

                    // The tenant gets its own fresh EllanoId, generated independently of the user
                    // name.
                    string tenantEllanoId = Guid.NewGuid().ToString().Replace("-", "");
                    Requests.Tenant tenantreq = new Requests.Tenant
                    {
                        EllanoId = tenantEllanoId,
                        RDbVersion = 1,
                        NsDbVersion = 1,
                        ADbVersion = 1,
                        TenantName = userObj.TenantName,
                        StatusId = 1,
                        AssignedTenantId = 0, //User didn't Select Association
                        IndustryId = userObj.IndustryId
                    };

                    //Creating Tenant (public.tenant) in Parent Tenant
                    ActionResponse<Infos.Tenant> tenantInfo = await this.SaveCommonTenantAsync(request, tenantreq);

                    if (tenantInfo.Status == ResponseStatus.Error)
                        return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(tenantInfo.Code, "Common Tenant Save Failed");

                    // The parent is the tenant the request carried on entry, captured before any
                    // save ran. The child is the id assigned to the tenant just saved.
                    Requests.ConnectedTenant connectedTenant = new Requests.ConnectedTenant
                    {
                        ParentTenantId = ParentTenant,
                        ChildTenantId = tenantInfo.Result.TenantId,
                        StatusId = 1
                    };
                    //Creating ConnectedTenant 
                    ActionResponse<Infos.ConnectedTenant> connTenantInfo = await this.SaveConnectedTenantAsync(request, connectedTenant);

                    if (connTenantInfo.Status == ResponseStatus.Error)
                        return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(connTenantInfo.Code, "Connected Tenant Save Failed");

                    // Links the saved user, by its UserName, to the new tenant as that user's
                    // default tenant.
                    Requests.UserTenant userTenant = new Requests.UserTenant
                    {
                        EllanoId = userInfo.Result.UserName,
                        TenantId = tenantInfo.Result.TenantId,
                        IsDefault = true,
                        StatusId = 1
                    };
                    //Creating UserTenant
                    ActionResponse<Infos.UserTenant> userTenantInfo = await this.SaveUserTenantAsync(request, userTenant);

                    if (userTenantInfo.Status == ResponseStatus.Error)
                        return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(userTenantInfo.Code, "User Tenant Save Failed");


                    //user Object for Insert to TenantUser Child Tenant
                    RegisteredTenantUser? userInfoo = new()
                    {

                        FirstName = userInfo.Result.FirstName,
                        LastName = userInfo.Result.LastName,
                        Email = userInfo.Result.Email,
                        EmailConfirmed = userInfo.Result.EmailConfirmed,
                        ContactNumber = userInfo.Result.ContactNumber,
                        ContactNumberConfirmed = userInfo.Result.ContactNumberConfirmed,
                        Password = userInfo.Result.Password,
                        UserName = userInfo.Result.UserName,
                        TenantId = tenantInfo.Result.TenantId,
                        IndustryId = userObj.IndustryId,
                        IndustryName = userObj.IndustryName,
                        IndustryTenantId = userObj.IndustryTenantId,
                        ShortCode = tenantInfo.Result.ShortCode,
                        TenantName = tenantInfo.Result.TenantName
                    };

                    // Commit happens only when this method started the transaction. The response
                    // object above is built from the saved records, not only from the input.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    request.Identity.TenantId = ParentTenant;
                    return ActionResponse<RegisteredTenantUser>.CreateSuccessResponse("Common Data Saved Sucessfully", userInfoo);

                }
                catch (Exception ex)
                {
                    // Any exception rolls back a locally started transaction and becomes an error
                    // response whose code is built from the class name, the method name and the
                    // exception message.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    request.Identity.TenantId = ParentTenant;
                    return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
                finally
                {
                    // Runs on every exit, including the early error returns above, which do not
                    // reset TenantId themselves.
                    request.Identity.TenantId = ParentTenant;
                }
            }
        }
    }
}
