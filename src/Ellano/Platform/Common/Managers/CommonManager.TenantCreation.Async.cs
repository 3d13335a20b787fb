/*
 * Creates the shared records behind a new registration: a user, a tenant, the link from parent
 * tenant to the new tenant, and the user's default membership in it. SaveCommonDBDataAsync and
 * SaveCommonDBDataAsync_Auto run that same four-step chain inside one transaction. Each step
 * consumes ids produced by an earlier one. Both switch the request to tenant 0 for the saves and
 * put the caller's tenant back on every exit path. SaveAnonymousUserAsync adds an anonymous user
 * and membership to an existing tenant. All three methods turn failures into error responses
 * instead of throwing.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;
using RegisterTenantRequest = Ellano.Platform.Common.Requests.RegisterTenantUser;
using User = Ellano.Platform.Common.Requests.User;
using Tenant = Ellano.Platform.Common.Requests.Tenant;
using ConnectedTenant = Ellano.Platform.Common.Requests.ConnectedTenant;
using UserTenant = Ellano.Platform.Common.Requests.UserTenant;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        /// <summary>
        /// Returns a RegisteredTenantUser built from three sources: fields of the saved user, the
        /// id, short code and name assigned by the tenant save, and industry fields copied straight
        /// from userObj.
        /// </summary>
        public async Task<ActionResponse<RegisteredTenantUser>> SaveCommonDBDataAsync(ActionRequest request, RegisterTenantRequest userObj)
        {
            // The caller's tenant is captured before it is overwritten. It is written back on
            // success, in the catch and again in finally, so the early error returns, which skip
            // the explicit resets, also leave the request on the caller's tenant. When the caller
            // had already set 0, the restored value is 0 and so is the link's ParentTenantId.
            var ParentTenant = request.Identity.TenantId;
            // The try is the body of the using statement, so a commit or rollback in try or catch
            // happens before the transaction named after this method is disposed. The early error
            // returns leave without a commit.
            using (var requestTrans = await request.BeginTransactionAsync(nameof(SaveCommonDBDataAsync))) try
            {
                // All four saves run with tenant id 0 on the request, whatever tenant the caller
                // was on.
                request.Identity.TenantId = 0;

                // The initializer sets ellanoId as the user's UserName, and the tenant below also
                // gets it as its EllanoId, so user and tenant share one 32-character id here. The
                // constructor gets a separate random value.
                var ellanoId = Guid.NewGuid().ToString().Replace("-", "");
                // Another independent random 32-character value, stored on the user as its static
                // session.
                var staticSession = Guid.NewGuid().ToString().Replace("-", "");
                var userRequest = new User(userObj.ContactNumber, Guid.NewGuid().ToString().Replace("-", ""), userObj.Password, userObj.TenantId)
                {
                    FirstName = userObj.FirstName,
                    LastName = userObj.LastName,
                    Email = userObj.Email,
                    EmailConfirmed = userObj.EmailConfirmed,
                    ContactNumber = userObj.ContactNumber,
                    ContactNumberConfirmed = userObj.ContactNumberConfirmed,
                    UserName = ellanoId,
                    TenantId = userObj.TenantId,
                    StaticSession = staticSession
                };
            
				var userManager = DependencyConfig.Resolve<IUserManager>();
				var userInfo = await userManager.SaveUserAsync(request, userRequest);
                // A failed user save passes the user manager's own code and message through
                // unchanged.
                if (userInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(userInfo.Code, userInfo.Message);
				
                // Database versions start at 1.0, and DbPrefix is taken from the registration's
                // Prefix.
                var tenantreq = new Tenant
                {
                    EllanoId = ellanoId,
                    RDbVersion = 1.0M,
                    NsDbVersion = 1.0M,
                    ADbVersion = 1.0M,
                    TenantName = userObj.TenantName,
                    StatusId = 1,
                    AssignedTenantId = 0,
                    IndustryId = userObj.IndustryId,
                    DbPrefix=userObj.Prefix
                };

                var tenantInfo = await SaveCommonTenantAsync(request, tenantreq);
                if (tenantInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(tenantInfo.Code, "Common Tenant Save Failed");

                // The parent is the tenant captured at entry and the child is the id assigned by
                // the tenant save, so this must follow that save.
                var connectedTenant = new ConnectedTenant { ParentTenantId = ParentTenant, ChildTenantId = tenantInfo.Result.TenantId, StatusId = 1 };

                var connTenantInfo = await SaveConnectedTenantAsync(request, connectedTenant);
                if (connTenantInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(connTenantInfo.Code, "Connected Tenant Save Failed");

                // The membership refers to the saved user's UserName, which is ellanoId, and makes
                // the new tenant the user's default.
                var userTenant = new UserTenant
                {
                    EllanoId = userInfo.Result.UserName,
                    TenantId = tenantInfo.Result.TenantId,
                    IsDefault = true,
                    StatusId = 1
                };

                var userTenantInfo = await SaveUserTenantAsync(request, userTenant);
                if (userTenantInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(userTenantInfo.Code, "User Tenant Save Failed");

                // Callers rebuild a user request from this object, so the password and generated
                // user name must come from the saved user, not from userObj.
                var userInfoo = new RegisteredTenantUser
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
                // Only a transaction this call began is committed. Under an outer transaction
                // nothing is committed here, and success is returned anyway.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync(nameof(SaveCommonDBDataAsync));
                request.Identity.TenantId = ParentTenant;

                return ActionResponse<RegisteredTenantUser>.CreateSuccessResponse("Common Data Saved Sucessfully", result: userInfoo);

            }
            catch (Exception ex)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(nameof(SaveCommonDBDataAsync));
                request.Identity.TenantId = ParentTenant;
                // The error code is built from the class name, method name and exception message.
                return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
            finally
            {
                request.Identity.TenantId = ParentTenant;
            }
        }
        /// <summary>
        /// Same chain as SaveCommonDBDataAsync, with two differences: the tenant is saved through
        /// SaveCommonTenantAsync_Auto, and a failed tenant save returns that call's own message
        /// instead of fixed text. The transaction carries this method's name.
        /// </summary>
        public async Task<ActionResponse<RegisteredTenantUser>> SaveCommonDBDataAsync_Auto(ActionRequest request, RegisterTenantRequest userObj)
        {
            var ParentTenant = request.Identity.TenantId;
            using (var requestTrans = await request.BeginTransactionAsync(nameof(SaveCommonDBDataAsync_Auto))) try
            {
                request.Identity.TenantId = 0;

                var ellanoId = Guid.NewGuid().ToString().Replace("-", "");
                var staticSession = Guid.NewGuid().ToString().Replace("-", "");
                var userRequest = new User(userObj.ContactNumber, Guid.NewGuid().ToString().Replace("-", ""), userObj.Password, userObj.TenantId)
                {
                    FirstName = userObj.FirstName,
                    LastName = userObj.LastName,
                    Email = userObj.Email,
                    EmailConfirmed = userObj.EmailConfirmed,
                    ContactNumber = userObj.ContactNumber,
                    ContactNumberConfirmed = userObj.ContactNumberConfirmed,
                    UserName = ellanoId,
                    TenantId = userObj.TenantId,
                    StaticSession = staticSession
                };
            
				var userManager = DependencyConfig.Resolve<IUserManager>();
				var userInfo = await userManager.SaveUserAsync(request, userRequest);
                if (userInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(userInfo.Code, userInfo.Message);
				
                var tenantreq = new Tenant
                {
                    EllanoId = ellanoId,
                    RDbVersion = 1.0M,
                    NsDbVersion = 1.0M,
                    ADbVersion = 1.0M,
                    TenantName = userObj.TenantName,
                    StatusId = 1,
                    AssignedTenantId = 0,
                    IndustryId = userObj.IndustryId,
                    DbPrefix=userObj.Prefix
                };

                var tenantInfo = await SaveCommonTenantAsync_Auto(request, tenantreq);
                if (tenantInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(tenantInfo.Code, tenantInfo.Message);

                var connectedTenant = new ConnectedTenant { ParentTenantId = ParentTenant, ChildTenantId = tenantInfo.Result.TenantId, StatusId = 1 };

                var connTenantInfo = await SaveConnectedTenantAsync(request, connectedTenant);
                if (connTenantInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(connTenantInfo.Code, "Connected Tenant Save Failed");

                var userTenant = new UserTenant
                {
                    EllanoId = userInfo.Result.UserName,
                    TenantId = tenantInfo.Result.TenantId,
                    IsDefault = true,
                    StatusId = 1
                };

                var userTenantInfo = await SaveUserTenantAsync(request, userTenant);
                if (userTenantInfo.Status == ResponseStatus.Error) return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(userTenantInfo.Code, "User Tenant Save Failed");

                var userInfoo = new RegisteredTenantUser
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
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync(nameof(SaveCommonDBDataAsync_Auto));
                request.Identity.TenantId = ParentTenant;

                return ActionResponse<RegisteredTenantUser>.CreateSuccessResponse("Common Data Saved Sucessfully", result: userInfoo);

            }
            catch (Exception ex)
            {
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(nameof(SaveCommonDBDataAsync_Auto));
                request.Identity.TenantId = ParentTenant;
                return ActionResponse<RegisteredTenantUser>.CreateErrorResponse(GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
            finally
            {
                request.Identity.TenantId = ParentTenant;
            }
        }


        /// <summary>
        /// Adds an anonymous user and its default membership to the given tenant and returns the
        /// saved user's EllanoId, not its UserName. Unlike the two methods above, it never changes
        /// request.Identity.TenantId.
        /// </summary>
        public async Task<ActionResponse<string>> SaveAnonymousUserAsync(ActionRequest request, long TenantId, string ShortCode)
        {
            // Each error path rolls back explicitly when this call owns the transaction, then
            // returns.
            using (var requestTrans = await request.BeginTransactionAsync(nameof(SaveAnonymousUserAsync))) try
                {
                    var _userManager = DependencyConfig.Resolve<IUserManager>();

                    // Nobody logs in with it (the anonymous session comes from AnonymousLogin), so it is random.
                    var password = "Anonymoususer@123" + Guid.NewGuid().ToString("N");
                    var userName = Guid.NewGuid().ToString().Replace("-", "");
                    // The contact number is empty, and the short code becomes the last name and
                    // part of the generated email, so each tenant's anonymous user is told apart
                    // by short code.
                    var anonymousUserRequest = new User("", userName, password, TenantId)
                    {
                        FirstName = "Anonymous User",
                        LastName = ShortCode,
                        Email = "anonymoususer_" + ShortCode + "@galmelio.com",
                        EmailConfirmed = false,
                        ContactNumberConfirmed = false,
                        TenantId = TenantId,
                        IsAnonymousUser = true
                    };
                    var anonymousUserInfo = await _userManager.SaveUserAsync(request, anonymousUserRequest);
                    if (anonymousUserInfo.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(nameof(SaveAnonymousUserAsync));
                        return ActionResponse<string>.CreateErrorResponse(anonymousUserInfo.Code, "Anonymous User Save Failed");
                    }

                    // The membership is keyed by the saved UserName and marks the given tenant as
                    // default.
                    var anonymousUserTenant = new UserTenant
                    {
                        EllanoId = anonymousUserInfo.Result.UserName,
                        TenantId = TenantId,
                        IsDefault = true,
                        StatusId = 1
                    };

                    var anonymousUserTenantInfo = await SaveUserTenantAsync(request, anonymousUserTenant);
                    if (anonymousUserTenantInfo.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(nameof(SaveAnonymousUserAsync));
                        return ActionResponse<string>.CreateErrorResponse(anonymousUserTenantInfo.Code, "Anonymous User Tenant Save Failed");
                    }

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync(nameof(SaveAnonymousUserAsync));

                    // RegisterFirstTemplateTenantAsync passes this EllanoId on as AnonymousUserId
                    // for the template inserts.
                    return ActionResponse<string>.CreateSuccessResponse("Success", result: anonymousUserInfo.Result.EllanoId);
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(nameof(SaveAnonymousUserAsync));
                    // Exceptions return the fixed code 417 with the exception message, rather than
                    // a code from GetErrorCode.
                    return ActionResponse<string>.CreateErrorResponse("417", ex.Message);
                }
        }
    }
}
