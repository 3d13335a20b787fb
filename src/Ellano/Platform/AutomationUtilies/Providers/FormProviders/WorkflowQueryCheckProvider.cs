/*
 * Checks a query sent in with a form action by running it once, and reports failure if the run
 * throws. ExecuteAsync reads "query" and "exclude" from the dynamic request object, and skips the
 * check entirely when exclude is true. Either way, a passing request gets back its own object
 * together with the default primary key.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime;
using System.Threading.Tasks;
using Ellano.Platform.Core.Constants;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Constants;
using Ellano.Platform.Forms.Models.Dtos;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers.ManagerModels;
using Ellano.Platform.Objects.DataModels;
using Ellano.Platform.Objects.DataObjects;
using Ellano.Platform.Objects.DataObjects.Base.Backbone;
using Ellano.Platform.Objects.DataObjects.Reports;
using Ellano.Platform.Objects.DataObjects.Security;
using Ellano.Platform.Utility;

namespace Ellano.Platform.AutomationUtilies.Providers.FormProviders {
    public class WorkflowQueryCheckProvider : BaseFormActionProvider, IFormActionProvider {

        public string ControllerClass => "Ellano.Platform.AutomationUtilies.Providers.FormProviders.ActionProviders.WorkflowQueryCheck";

        public string FormActionName => "WorkflowQueryCheck";

        public string Description => "WorkflowQueryCheck";

        public UniqueKey UniqueId => Actions.WorkflowQueryCheck;

        public int ActionType => 1;

        public List<UniqueKey> AppliedApps => new List<UniqueKey> { Actions.WorkflowQueryCheck };

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject) {
            var IdValue = providerObject.IdValue;
            ExpandoObject obj = providerObject.RequestObject;
            var docParametersList = providerObject.DocParametersList;
            var defaultPKValue = providerObject.DefaultPKValue;

            IDictionary<string, dynamic> _obj = obj;
            var query = _obj["query"].ToString();
            string excludeValue = _obj["exclude"].ToString();
            // bool.Parse accepts only "true" or "false", in any letter case and with surrounding
            // whitespace allowed; any other text throws here, outside the try block, instead of
            // producing an error response.
            var exclude = bool.Parse(excludeValue);
            if(!exclude) {
                if(query == "" || query == null) {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("fail", "The query should not be empty");
                }
                var req = SelectRequest.FromRequest(request);
                try {
                    // The returned table is discarded because the call only serves as a probe; any
                    // exception, whatever its cause, becomes the generic "Invalid Query" response.
                    var result = await GetDataTableAsync(req, query, null);
                } catch (Exception e) {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("fail", "Invalid Query");
                }
            }
            // The request object is returned unchanged, so every submitted field passes through to
            // the caller.
            var formActionResponse = new FormActionResponse {
                Obj = _obj as ExpandoObject,
                PkValue = defaultPKValue
            };
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Success", formActionResponse);
        }
    }
}
