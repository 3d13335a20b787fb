/*
 * Handles the CommonFilter form action: it reads the common-filter record's key from the request's
 * document parameters, parses the posted column list from JSON and saves each column against that
 * key through IReportManager. RequestObject must be a dictionary that holds DocParameters, a
 * List<DocParameter>, and RequestObj, an ExpandoObject whose "Common Filter " key, with its
 * trailing space, carries the JSON. On success the original request dictionary and the provider's
 * default key value are returned.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Core.Helpers;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Data.Sql;

using Ellano.Dependency;
using Ellano.Data;

namespace Ellano.Platform.Providers.ActionProviders
{
    internal class CommonFilterActionProvider : BaseManager,IFormActionProvider
    {
        #region Implementation of IFormActionProvider

        public string ControllerClass
        {
            get { return "Ellano.Platform.Providers.ActionProviders.CommonFilterActionProvider"; }
        }
        public string FormActionName
        {
            get { return "CommonFilter"; }
        }
        public string Description
        {
            get { return "CommonFilter ActionProvider"; }
        }

        public UniqueKey UniqueId
        {
            get { return Actions.CommonFilter; }
        }

        public int ActionType
        {
            get { return 2; }
        }

        /// <summary>
        /// A new one-element list is built on every read, so callers can change it without touching
        /// later reads.
        /// </summary>
        public List<UniqueKey> AppliedApps
        {
            get { return new List<UniqueKey>() { Actions.CommonFilter }; }
        }



        #region private


        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            // A RequestObject that is not an IDictionary<string, dynamic> throws
            // InvalidCastException here.
            var dictObj = (IDictionary<string, dynamic>)providerObject.RequestObject;
           
            var controlResult = new FormActionResponse();
            List<DocParameter> docParameters = dictObj["DocParameters"];
            ExpandoObject obj = dictObj["RequestObj"];
            var dctinfo = docParameters.Find(x => x.DocType == "ellanoanalytics_commonfilters");
            object parameters = "";
            string pkColumn = "";
            dynamic pkid = 0;
            IDictionary<string, object> req = obj;
            // Converting the string to object gives back the same text, so this is simply the
            // posted JSON; a missing key throws KeyNotFoundException.
            var commonFilterInfos = Convert.ChangeType(req["Common Filter "].ToString(), typeof(object)).ToString();
            List<CommonFilterColumn> deserializeObj = JsonHelper.DeserializeJson<List<CommonFilterColumn>>(commonFilterInfos);


            // DocParameters must hold an entry with this DocType, since Find returns null
            // otherwise.
            var CFinfo = docParameters.Find(x => x.DocType == "ellanoanalytics_commonfilters");
            var update = new Update(null);
            parameters =( CFinfo.Parameters);
            pkColumn = CFinfo.PrimaryKeyColumn;
            // The key is read from the parameters by the primary-key column name and converted to
            // the type named in Pk_DatatypeUniqueKey; for example "System.Int64" with a parameter
            // of 42 gives the long 42, while an unknown type name makes Type.GetType return null
            // and ChangeType throw.
            pkid = Convert.ChangeType(((IDictionary<string, object>)CFinfo.Parameters)[pkColumn].ToString(), Type.GetType(CFinfo.Pk_DatatypeUniqueKey));
            var _reportManager=DependencyConfig.Resolve<IReportManager>();
            // Every column is stamped with the same filter id before saving; the first failed save
            // ends the action with its error.
            foreach (var item in deserializeObj)
            {
                item.CommonFilterId = pkid;
                var result = await _reportManager.SaveCommonFilterColumnAsync(request, item);
                if (result.Status != ResponseStatus.Success)
                    return ActionResponse<FormActionResponse>.CreateErrorResponse(result.Code, result.Message, result.Errors);
            }
            // An empty list saves nothing and ends in an error response whose code text is
            // "Success." and whose message reports no data.
            if (deserializeObj.Count == 0)
            {
                return ActionResponse<FormActionResponse>.CreateErrorResponse("Success.", "There are no column filter columns data");
            }
            // The as cast yields null unless the request dictionary is itself an ExpandoObject.
            controlResult.Obj = dictObj as ExpandoObject;
            // The key value returned comes from the provider object, not from the pkid read above.
            controlResult.PkValue = providerObject.DefaultPKValue;
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Success.", controlResult);

        }


        #endregion
        #endregion
    }
}
