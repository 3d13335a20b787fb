/*
 * Marks a visitor as having agreed by setting the agreement column to true on the
 * galmeliocrm_visitors row. ExecuteAsync reads "mobilenumber" from the request's ExpandoObject and
 * converts it to a 64-bit integer. It uses that number as the visitorid in the update's WHERE
 * clause. It then returns a success response that carries the provider's default primary key and
 * no object.
 */
using Galmelio.CRM.Visitors.Infos;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Data.Expressions;
using Ellano.Platform.Forms;
using Ellano.Platform.Forms.Requests;

namespace Galmelio.CRM.Visitors.ActionProviders
{
    public class UpdateVisitorBeenHerePreAction : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => "Galmelio.CRM.Visitors.ActionProviders.UpdateVisitorBeenHerePreAction";

        public string FormActionName => "UpdateVisitorBeenHere";

        public string Description => "Update Visitor Been Here PreAction";

        public UniqueKey UniqueId { get { return Actions.UpdateVisitorBeenHere; } }

        public int ActionType
        {
            get { return 1; }
        }

        public ActionResponse<ExpandoObject> Execute(ActionRequest request, object IdValue, ExpandoObject obj,
            List<DocParameter> docParametersList, ref long defaultPKValue)
        {
            // Returns null without touching the database; the update happens only in ExecuteAsync.
            return null;
        }

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            var IdValue = providerObject.IdValue;
            var selectRequest = SelectRequest.FromRequest(request);
            var obj = providerObject.RequestObject;
            var docParametersList = providerObject.DocParametersList;
            var defaultPKValue = providerObject.DefaultPKValue;
            var stageManager = DependencyConfig.Resolve<IStageManager>();

            // ExpandoObject implements IDictionary<string, object>, so fields can be looked up by
            // key string; a missing "mobilenumber" key throws KeyNotFoundException.
            IDictionary<string, dynamic> objDictionary = obj;
            // The value is stringified and parsed as Int64, so "9876543210" becomes 9876543210L;
            // non-numeric text throws FormatException and out-of-range text throws
            // OverflowException.
            var mobilenumber = Convert.ChangeType(objDictionary["mobilenumber"].ToString(), Type.GetType("System.Int64"));

            var replacement = new Dictionary<string, object>();
            replacement.Add("agreement", true);
            // The number is compared with visitorid, so a row changes only when its visitorid
            // equals the submitted mobile number.
            var query = new Update("galmeliocrm_visitors").Values(replacement).Where(Exp.Eq("visitorid", mobilenumber));
            // The affected-row count is not checked, so a request matching no row still ends in
            // success.
            await _repository.ExecuteAsync(request, query);

            var formActionResponse = new FormActionResponse();
            formActionResponse.Obj = null;
            // The default key is passed back unchanged, because this action creates no row.
            formActionResponse.PkValue = defaultPKValue;
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("success", formActionResponse);
        }

        public List<UniqueKey> AppliedApps => new List<UniqueKey> { Actions.UpdateVisitorBeenHere };
    }
}
