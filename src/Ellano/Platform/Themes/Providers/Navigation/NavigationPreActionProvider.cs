/*
 * Before a navigation record is saved, this provider copies the selected company or role id into
 * the record's "refid" field, based on "navigationtypeid". Execute works on an ExpandoObject that
 * is passed in, while ExecuteAsync works on the provider object's RequestObject and wraps the
 * result in a FormActionResponse. Both apply the same mapping and change the dictionary in place.
 * Any exception turns into an error response with code "417" instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Providers.Navigation
{
    //Navigation
    public class NavigationPreActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass { get => "Ellano.Platform.Themes.Providers.Navigation.NavigationPreActionProvider"; }
        public string FormActionName => "Navigation";
        public string Description { get => "Navigation Pre ActionProvider"; }
        public UniqueKey UniqueId { get => Actions.Navigation; }

        public int ActionType => 1;
        public List<UniqueKey> AppliedApps => new List<UniqueKey>() { Actions.Navigation };
        /// <summary>
        /// The explicit interface implementation returns the same key as the public UniqueId
        /// property.
        /// </summary>
        UniqueKey IFormActionProvider.UniqueId => Actions.Navigation;

        /// <summary>
        /// Navigation Pre ActionProvider
        /// </summary>
        public ActionResponse<ExpandoObject> Execute(ActionRequest request, Object IdValue, ExpandoObject obj, List<DocParameter> docParametersList, ref long defaultPKValue)
        {
            try
            {

                IDictionary<string, object> objdict = obj;

                // A missing key throws, and a null value becomes an empty string, which makes
                // ToInt64 throw; the catch below handles both cases.
                var reftypetype = Convert.ToInt64(Convert.ToString(objdict["navigationtypeid"]) );

                // Any type other than 1 or 2 leaves "refid" as it was.
                if (reftypetype == 1) //Company Branch Company
                {
                    var _refcompanyid = Convert.ToInt64(Convert.ToString(objdict["reftypecompanyid"]));

                    // Zero means nothing is selected. For example, "15" sets refid to 15, while
                    // "0" keeps the existing refid.
                    if (_refcompanyid != 0)
                    {
                        objdict["refid"] = _refcompanyid;
                    }
                }
                else if (reftypetype == 2) //Company Branch Role
                {
                    var _refrole = Convert.ToInt64(Convert.ToString(objdict["reftyperoleid"]));

                    if (_refrole != 0)
                    {
                        objdict["refid"] = _refrole;
                    }
                }

                return ActionResponse<ExpandoObject>.CreateSuccessResponse("Navigation Saved Successfully.", objdict as ExpandoObject);
            }
            catch (Exception)
            {
                // The exception detail is discarded, so the caller only sees the fixed code and
                // message.
                return ActionResponse<ExpandoObject>.CreateErrorResponse("417", "Navigation Save Failed.");
            }
        }

        /// <summary>
        /// Navigation Pre ActionProvider
        /// </summary>
        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            try
            {
                // Task.Delay(0) returns an already completed task, so the method effectively runs
                // synchronously.
                await Task.Delay(0);
                FormActionResponse result = new FormActionResponse();

                IDictionary<string, object> dictObj = providerObject.RequestObject;

                var refTypeId = Convert.ToInt64(Convert.ToString(dictObj["navigationtypeid"]));

                if (refTypeId == 1) //Company Branch Company
                {
                    var refTypeCompanyId = Convert.ToInt64(Convert.ToString(dictObj["reftypecompanyid"]));

                    if (refTypeCompanyId != 0)
                    {
                        dictObj["refid"] = refTypeCompanyId;
                    }
                }
                else if (refTypeId == 2) //Company Branch Role
                {
                    var refTypeRoleId = Convert.ToInt64(Convert.ToString(dictObj["reftyperoleid"]));

                    if (refTypeRoleId != 0)
                    {
                        dictObj["refid"] = refTypeRoleId;
                    }
                }

                // If RequestObject is not an ExpandoObject, the `as` cast makes Obj null.
                result.Obj = dictObj as ExpandoObject;

                return ActionResponse<FormActionResponse>.CreateSuccessResponse("Navigation Saved Successfully.", result);
            }
            catch (Exception)
            {
                return ActionResponse<FormActionResponse>.CreateErrorResponse("417", "Navigation Save Failed.");
            }
        }

    }
}
