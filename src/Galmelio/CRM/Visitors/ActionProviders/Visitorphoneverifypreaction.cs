/*
 * Form pre-action that blocks saving a visitor whose mobile number has not been verified.
 * ExecuteAsync reads visitortypeid from the submitted form object. For any type other than 2, an
 * isverified field equal to "false" produces an error response. Otherwise the same object and the
 * default primary key are passed back in a success response.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Requests;
using System.Dynamic;
using Ellano.Platform.Keys;
using Galmelio.CRM.Visitors.Managers;

using Ellano.Dependency;
using System.Threading.Tasks;

namespace Galmelio.CRM.Visitors.ActionProviders
{
    public class Visitorphoneverifypreaction : BaseFormActionProvider, IFormActionProvider

    {
        public string ControllerClass
        {
            get
            {
                return "Galmelio.CRM.Visitors.ActionProviders.Visitorphoneverifypreaction";
            }
        }

        public string FormActionName
        {
            get { return "VisitorPhonenumberVerify"; }
        }

        public string Description
        {
            get { return "Visitor Phonenumber Verify"; }
        }

        public UniqueKey UniqueId
        {
            get { return Actions.VisitorPhonenumberVerify; }
        }

        public int ActionType
        {
            get { return 1; }
        }
        /// <summary>
        /// Returns null without looking at its arguments; the verification check exists only in
        /// ExecuteAsync.
        /// </summary>
        public ActionResponse<ExpandoObject> Execute(ActionRequest request, object idValue, ExpandoObject obj, List<DocParameter> docParametersList, ref long defaultPKValue)
        {

            return null;
        }
        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {

            var IdValue = providerObject.IdValue;
            var obj = providerObject.RequestObject;
            long defaultPKValue = providerObject.DefaultPKValue;
            IVisitorManager visitorManager = DependencyConfig.Resolve<IVisitorManager>();
            // Viewing the ExpandoObject as a dictionary lets fields be read by their string keys.
            IDictionary<string, dynamic> dictObj = obj;

            // visitortypeid must be present and hold integer text; a missing key or non-numeric
            // value throws instead of returning a response.
            var vistortypeid = Convert.ToInt32(dictObj["visitortypeid"].ToString());

            if (vistortypeid != 2)
            {

                // An absent isverified field skips the check, so the request succeeds; "False"
                // fails with code "1", while "true" passes.
                if (dictObj.ContainsKey("isverified"))
                {
                    var isverified = dictObj["isverified"].ToString();
                    await Task.Delay(0);
                    if (string.Equals(isverified, "false", StringComparison.OrdinalIgnoreCase))
                        return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Please Verify Mobile Number");
                }
            }
            FormActionResponse returnresponse = new FormActionResponse();
            // The request object itself is returned, not a copy.
            returnresponse.Obj = dictObj as ExpandoObject;
            returnresponse.PkValue = defaultPKValue;
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("success", returnresponse);
        }

        public System.Collections.Generic.List<UniqueKey> AppliedApps
        {
            // A new list holding only this action's key is built on every read.
            get { return new System.Collections.Generic.List<UniqueKey> { Actions.VisitorPhonenumberVerify }; }
        }

    }
}
