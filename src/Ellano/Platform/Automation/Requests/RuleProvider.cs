/*
 * Request to create or update a rule provider, identified by ids for the app, doctype, report,
 * document property and report column. ValidateAsync collects every failed rule into one list
 * instead of stopping at the first. A name, an installed app and a document type are required, and
 * a new provider (RuleProviderId 0) may not reuse the name of one the rule manager already
 * returns.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Core.Helpers;
using Ellano.Platform.Automation.Managers;
using System.Collections.Concurrent;

namespace Ellano.Platform.Automation.Requests
{
    public class RuleProvider : BaseRequest, IRequest
    {
        public long RuleProviderId { get; set; }
        public long InstalledAppId { get; set; }
        public string RuleProviderName { get; set; }
        public long DoctypeId { get; set; }
        public long ReportId { get; set; }
        public long DocPropertyId { get; set; }
        public long ReportColumnId { get; set; }

        public Data.ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

        public async override Task<Data.ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();

            if (string.IsNullOrEmpty(RuleProviderName))
                errors.Add("RuleProvider Name is required");

            if (InstalledAppId == 0)
                errors.Add("Installed App is required");

            if (DoctypeId == 0)
                errors.Add("Doctype is required");

            SelectRequest srequest = SelectRequest.FromRequest(request);

            IRuleManager _ruleManager = DependencyConfig.Resolve<IRuleManager>();

            // The lookup by name runs even when the name is empty or an earlier check has failed.
            // Its result matters only for new providers.
            SelectResponse<Automation.Infos.RuleProvider> ruleproviderinfo = await _ruleManager.GetRuleProviderAsync(srequest, RuleProviderName);

            // An id of 0 marks a new provider. For an existing provider the duplicate check is
            // skipped, so renaming it to a taken name passes here.
            if (RuleProviderId == 0)
            {
                if (ruleproviderinfo.Result != null)
                {
                    // The names are compared with ==, which is ordinal and case-sensitive. If the
                    // lookup returns a provider whose name differs only in case, it is not counted
                    // as a duplicate.
                    if (ruleproviderinfo.Result.RuleProviderName == RuleProviderName)
                    {
                        errors.Add("RuleProvider Name already exists");
                    }
                }
            }

            // Example: a new provider with no name, InstalledAppId 0 and a valid DoctypeId gets an
            // error response carrying "RuleProvider Name is required" and "Installed App is
            // required".
            return errors.Count == 0 ? ActionResponse.CreateSuccessResponse("Success") : ActionResponse.CreateErrorResponse("Error", errors);
        }
    }
}
