/*
 * Checks a tenant-creation request against the database, then starts tenant creation in the
 * background. ExecuteAsync reads the template id, tenant name, database name and email from the
 * request dictionary, fills in a database name when none was given, and runs
 * validate_tenantdetails as a common request. A first row with _isvalid false returns a 400 error
 * carrying that row's _msg. Otherwise CreateTenantAsync is started without being awaited, and a
 * success response returns at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Common.Providers.ActionProviders
{
    public class TenantCreationPreActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        #region FormActionProvider Implementation

        /// <summary>
        /// Uses the runtime type, so a subclass would report its own assembly-qualified name.
        /// </summary>
        public string ControllerClass => GetType().AssemblyQualifiedName;

        public string FormActionName => "TenantCreationPreActionProvider";

        public string Description => "Tenant Creation Pre Action Provider";

        public UniqueKey UniqueId => Actions.TenantCreation;

        public int ActionType => 1;

        public List<UniqueKey> AppliedApps => new List<UniqueKey>();

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            var _commonManager = DependencyConfig.Resolve<ICommonManager>();
            IDictionary<string, object> dictObj = providerObject.RequestObject;

            // These reads throw if a key is missing or its value is null, and Convert.ToInt32
            // throws on non-numeric text. A malformed request therefore fails before any query
            // runs.
            int TemplateDbId = Convert.ToInt32(dictObj["templatedbid"].ToString());
            string NewTenantName = dictObj["tenantname"].ToString();
            string NewDbName = dictObj["newdbname"].ToString();
            string NewEmail = dictObj["email"].ToString();
            dynamic newObj = providerObject.RequestObject;
            newObj.InstalledAppId = providerObject.InstalledAppId;

            if (string.IsNullOrEmpty(NewDbName))
            {
                var spaceIndex = NewTenantName.IndexOf(" ");
                // Example: "Acme Corp" becomes "galmelio_acme", and "Northwind" becomes
                // "galmelio_northwin" (first 8 characters). A leading space gives index 0, which
                // falls back to the first 8 characters.
                NewDbName = spaceIndex > 0 ? "galmelio_" + NewTenantName.Substring(0, spaceIndex).ToLower() : "galmelio_" + NewTenantName.Substring(0, Math.Min(8, NewTenantName.Length)).ToLower();
            }

            // Doubling single quotes keeps a name such as O'Brien inside its SQL literal as
            // 'O''Brien'. The template id is an int, so it is written unquoted.
            string qryStr = $"validate_tenantdetails({TemplateDbId},'{NewTenantName.Replace("'", "''")}','{NewDbName.Replace("'", "''")}','{NewEmail.Replace("'", "''")}')";
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            sRequest.IsCommonRequest = true;
            Select validateSql = new Select(qryStr).AllColumns();
            var validateData = await GetDataTableAsync(sRequest, validateSql);
            List<Dictionary<string, object>> data = JsonHelper.ToJson(validateData);

            // An empty result counts as passing, and only the first row is checked.
            if (data.Count > 0)
            {
                // Convert.ToBoolean accepts only true or false text, in any case, so any other
                // value throws here.
                bool isValid = Convert.ToBoolean(data[0]["_isvalid"].ToString());
                if (!isValid)
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("400", data[0]["_msg"].ToString());
            }

            //Background process for tenant creation
            _ = Task.Run(() => _commonManager.CreateTenantAsync(request, newObj));

            // This is reached as soon as the background task starts, so success means only that
            // creation began. Obj stays null and PkValue is the provider's default key.
            FormActionResponse returnresponse = new();
            returnresponse.Obj = null;
            returnresponse.PkValue = providerObject.DefaultPKValue;
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Tenant creation process intiated , You will receive a notification after completion of the process", returnresponse);
        }

        #endregion
    }

}
