/*
 * Looks up stored crypto provider records and runs encryption or decryption through the provider
 * class each record names, and keeps those records in step with the provider types found in loaded
 * code. RefreshCryptoProvidersAsync discovers each ICryptoProvider type and inserts or updates a
 * row keyed by its UniqueId that stores its assembly-qualified type name. CryptographyAsync and
 * CryptoAsync find that row by UniqueId through GetProviderAsync, create the type from
 * ProviderClass and call Encrypt or Decrypt on it. The GetProviderAsync overloads add their
 * condition to the request's own filter and leave it stored there.
 */
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Crypto.Entities;
using Ellano.Platform.Crypto.Infos;
using Ellano.Platform.Crypto.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Attributes;
using System.Dynamic;
using static Ellano.Data.Expressions.Exp;
using System;
using Microsoft.Extensions.DependencyInjection;
using Ellano.Security;
using Ellano.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Crypto.Managers
{
    public class CryptoManager : BaseManager, ICryptoManager
    {
        /// <summary>
        /// Resolved once per manager instance from the static container; it loads provider types by
        /// name and scans for ICryptoProvider implementations.
        /// </summary>
        private readonly IReflectionHelper _reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();

        /// <summary>
        /// Returns a 404 error response when no record has the given UniqueId; otherwise it returns
        /// the provider's text result, from Encrypt when isencrypt is true and from Decrypt when it
        /// is false.
        /// </summary>
        public async Task<SelectResponse<string>> CryptographyAsync(SelectRequest sRequest, string token, string uniqueid, string secretcode, bool isencrypt)
        {
            string _token = string.Empty;

            var helper = _reflectionHelper;

            var providerinfo = await this.GetProviderAsync(sRequest, uniqueid);

            if (providerinfo.Result == null)
            {
                return SelectResponse<string>.CreateErrorResponse("404", "Provider not found");
            }
            // ProviderClass is the assembly-qualified name saved by RefreshCryptoProvidersAsync,
            // so the type can be loaded by name from the assembly that declares it.
            var cryptoProvider = helper.Create<ICryptoProvider>(providerinfo.Result.ProviderClass);

            if (isencrypt)
            {
                _token = cryptoProvider.Encrypt(token, secretcode);
            }
            else
            {
                _token = cryptoProvider.Decrypt(token, secretcode);
            }

            return SelectResponse<string>.CreateSuccessResponse("success", _token);
        }

        [Platform.DataSources.Attributes.ActionMethod(ApiName = "encryption and decryption", AppName = "crypto", Description = "encryption decryption", UniqueName = "ellano_crypto_crypography", MethodName = "crypto", PackageName = "ellano", ModuleName = "platform")]
        public async Task<ActionResponse> CryptoAsync(ActionRequest aRequest, ExpandoObject expobj)
        {
            var sRequest = SelectRequest.FromRequest(aRequest);

            // Each of the four keys must be present and non-null, because the dictionary indexer
            // throws KeyNotFoundException for a missing key and ToString on a null value throws;
            // the secret arrives under the key secretkey.
            var dictObj = expobj as IDictionary<string, object>;
            var token = dictObj["token"].ToString();
            var uniqueid = dictObj["uniqueid"].ToString();
            var secretcode = dictObj["secretkey"].ToString();
            // bool.Parse accepts only true or false, in any letter case and with surrounding
            // whitespace, and throws FormatException otherwise; for example "True" encrypts and
            // "1" throws.
            var isencrypt = bool.Parse(dictObj["isencrypt"].ToString());

            string _token = string.Empty;

            var helper = _reflectionHelper;

            var providerinfo = await this.GetProviderAsync(sRequest, uniqueid);

            if (providerinfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("404", "Provider not found");
            }
            var cryptoProvider = helper.Create<ICryptoProvider>(providerinfo.Result.ProviderClass);

            if (isencrypt)
            {
                _token = cryptoProvider.Encrypt(token, secretcode);
            }
            else
            {
                _token = cryptoProvider.Decrypt(token, secretcode);
            }

            // The token is wrapped in an inner ActionResponse and serialized to JSON, and that
            // JSON string becomes the data of the outer success response, so callers must parse it
            // to reach Result.
            var responseResult = new ActionResponse { Code = "", Message = "", Result = _token, Errors = null };
            var data = JsonConvert.SerializeObject(responseResult);

            return ActionResponse.CreateSuccessResponse("success", data);
        }

        [Platform.DataSources.Attributes.ActionMethod(ApiName = "Refresh Crypto Providers", AppName = "crypto", Description = "Refresh Crypto Providers", UniqueName = "ellano_crypto_refreshcrypoproviders", MethodName = "refreshcryptoproviders", PackageName = "ellano", ModuleName = "platform")]
        public async Task<ActionResponse> RefreshCryptoProvidersAsync(ActionRequest request)
        {
            try
            {
                var helper = _reflectionHelper;

                // The transaction may join one already open on the request; it is committed here
                // only when this call started it, which leaves an outer transaction to whoever
                // opened it.
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    var srequest = SelectRequest.FromRequest(request);

                    var cryptoProviders = helper.FindClassesOfType<ICryptoProvider>(true);

                    foreach (var cryptoProvider in cryptoProviders)
                    {
                        // The true argument lets a non-public parameterless constructor be used; a
                        // type without any parameterless constructor throws, and the catch below
                        // then ends the whole refresh.
                        var provider = (ICryptoProvider)Activator.CreateInstance(cryptoProvider, true);

                        var ProviderName = provider.GetType().AssemblyQualifiedName;

                        var entity = new CryptoProviderEntity();

                        // A match on the provider's UniqueId means the row exists and is loaded
                        // for update; otherwise the fresh entity is saved as a new row.
                        var info = await this.GetProviderAsync(srequest, provider.UniqueId);

                        if (info.Result == null)
                        {
                            entity.ProviderClass = ProviderName;
                        }
                        else
                        {
                            entity.__IsNewEntity = true;
                            entity = await _repository.GetAsync<CryptoProviderEntity>(srequest, info.Result.cryptoproviderid);
                        }

                        // Every saved row, new or existing, gets status 1 along with the
                        // provider's current class name and descriptive fields.
                        entity.statusid = 1;
                        entity.ProviderClass = ProviderName;
                        entity.UniqueId = provider.UniqueId;
                        entity.Description = provider.Description;
                        entity.ProviderName = provider.ProviderName;

                        var result = await _repository.SaveAsync(request, entity);

                    }

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                return ActionResponse.CreateSuccessResponse("Providers Refresh successfully");
            }
            catch (Exception ex)
            {
                // Any exception, whether from discovery, lookup or save, rolls the transaction
                // back and is reported as a 417 that carries its message.
                await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("417", "Providers Refresh Failed - " + ex.Message);
            }
        }

        /// <summary>
        /// Builds an equality filter on UniqueId, ANDs it with any filter already on the request,
        /// and stores the result back on the request, so a reused request keeps every condition
        /// added so far; exceptions become a 500 error response.
        /// </summary>
        public async Task<SelectResponse<CryptoProviders>> GetProviderAsync(SelectRequest request, string UniqueId)
        {
            try
            {
                Exp exp = Eq(CryptoProviders.Property.UniqueId.ToString(), UniqueId);

                exp = request.Filter() == null ? exp : request.Filter() & exp;

                request.Filter(exp);

                return await this.GetSingleAsync<CryptoProviders>(request);
            }
            catch (Exception ex)
            {
                return SelectResponse<CryptoProviders>.CreateErrorResponse("500", ex.Message);
            }
        }

        /// <summary>
        /// Does the same lookup as the UniqueId overload, but on the primary key column, with the
        /// same filter accumulation and the same 500 handling.
        /// </summary>
        public async Task<SelectResponse<CryptoProviders>> GetProviderAsync(SelectRequest request, long Id)
        {
            try
            {
                Exp exp = Eq(CryptoProviders.Property.cryptoproviderid.ToString(), Id);

                exp = request.Filter() == null ? exp : request.Filter() & exp;

                request.Filter(exp);

                return await this.GetSingleAsync<CryptoProviders>(request);
            }
            catch (Exception ex)
            {
                return SelectResponse<CryptoProviders>.CreateErrorResponse("500", ex.Message);
            }

        }
    }
}
