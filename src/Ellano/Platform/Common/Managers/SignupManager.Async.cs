/*
 * Reads and writes signup records through the repository. SaveSignupAsync opens a transaction and
 * loads the existing entity when an id is given, or creates a new one otherwise. It copies the
 * request fields onto the entity, stores a password hash, saves, then reads the record back
 * through GetSignupAsync to build the response. Commit or rollback happens only when this call
 * started the transaction, and exceptions become error responses.
 */
using Newtonsoft.Json;
using System;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Enums;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership;
using Ellano.Dependency;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.Tenants.Managers;
using Ellano.Security.Principal;
using System.Threading.Tasks;
using System.Reflection;
using Resources = Ellano.Platform.Common.Resources;
using Microsoft.Extensions.Configuration;
using System.Net.Mail;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Requests;
using System.Security.Cryptography;
using Signup = Ellano.Platform.Common.Infos.Signup;

namespace Ellano.Platform.Common.Managers
{
    internal class SignupManager : BaseManager, ISignupManager
    {
        public async Task<SelectResponse<Signup>> GetSignupAsync(SelectRequest request, long SignupId)
        {
            try
            {
                // The column name comes from the enum member's name, so the filter matches on
                // SignupId equality.
                request.Filter(Exp.Eq(Signup.Property.SignupId.ToString(), SignupId));

                return (await GetSingleAsync<Signup>(request));
            }
            catch (Exception esc)
            {
                // Any exception here makes the method return null rather than a response object.
                return null;
            }
            finally
            {

            }
        }
        public async Task<ActionResponse<Signup>> SaveSignupAsync(ActionRequest request, Ellano.Platform.Common.Requests.Signup obj)
        {
            // The transaction handle is disposed when this using block ends, whichever path
            // returns.
            using (var requestSignup = await request.BeginTransactionAsync())
            {
                try
                {
                    // Without an identity the method returns InvalidToken before touching the
                    // repository.
                    if (request.Identity is null)
                        return (ActionResponse<Infos.Signup>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken));

                    // Built once from the action request and used both for the lookup of an
                    // existing entity and for the read-back after saving.
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    SignupEntity signupEntity = null;
                    // A SignupId of 0 means a new signup, so no lookup is made.
                    if (obj.SignupId != 0)
                        signupEntity = await _repository.GetAsync<Entities.SignupEntity>(srequest, obj.SignupId);

                    // A nonzero id with no stored row also ends up here; for example, SignupId 42
                    // that is not found is saved as a new entity.
                    if (signupEntity == null)
                    {
                        signupEntity = new SignupEntity() { __IsNewEntity = true };
                    }
                    else
                    {
                        signupEntity.__IsNewEntity = false;
                        // Setting __Id makes the save target the existing row instead of
                        // inserting.
                        signupEntity.__Id = obj.SignupId;
                    }                        
                    signupEntity.FirstName = obj.FirstName;
                    signupEntity.LastName = obj.LastName;
                    signupEntity.Email = obj.Email;
                    signupEntity.ContactNumber = obj.ContactNumber;
                    signupEntity.TenantName = obj.TenantName;
                    signupEntity.tenantid = obj.TenantId;
                    signupEntity.TenantShortCode = obj.TenantShortCode;
                    // Only the hashed key is kept, and every save rehashes, so updates also need
                    // obj.Password.
                    signupEntity.PasswordHash = SecurityProvider.EncryptPassword(obj.Password).HashedKey;

                    ActionResponse<SignupEntity> _result = await _repository.SaveAsync<SignupEntity>(request, signupEntity);
                    if (_result.Status == ResponseStatus.Success)
                    {
                        signupEntity =_result.Result;
                        // Reads the saved row by its stored id so the response carries the Signup
                        // info shape.
                        SelectResponse<Signup> signupInfo = await GetSignupAsync(srequest, signupEntity.__Id);
                        // When an outer caller started the transaction, committing is left to that
                        // caller.
                        if (requestSignup.StartedLocal)
                        await request.CommitTransactionAsync();
                        return (ActionResponse<Signup>.CreateSuccessResponse("User Save Successfuly", signupInfo.Result));
                    }
                    // A non-success save status reaches this rollback and returns error code 417.
                    if (requestSignup.StartedLocal)
                    await request.RollbackTransactionAsync();
                    return (ActionResponse<Signup>.CreateErrorResponse("417", "User Save failed Successfuly"));

                }
                catch (Exception ex)
                {
                    // The error code is built from the class name, the method name and the
                    // exception message.
                    return (ActionResponse<Signup>.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString()));
                }
                finally
                {

                }
            }
        }
    }
}
