/*
 * Moves a visitor to a new stage and, for most visitor types, creates a user record and a matching
 * contact that is then linked back to the visitor. ExecuteAsync does all the work inside one
 * transaction begun on the request. It reads the visitor together with its stage status, sets the
 * visitor's stage from the visitor type, saves a user, and saves a contact whose id is the new
 * user's id. Last, it writes that id into the visitor's contactid column. A failed save rolls back
 * and returns an error response, and every other path returns success with the request object and
 * a primary key value.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Dependency;


using Ellano.Data;

using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform;
using Galmelio.CRM.Visitors.ActionProviders;
using Galmelio.CRM.Visitors;

namespace Galmelio.CRM.Visitors.ActionProviders {
    /// <summary>
    /// VisitorStageChangeAndUpDateContacts.
    /// </summary>
    public class VisitorStageChangeAndUpDateContacts : BaseFormActionProvider, IFormActionProvider {
        /// <summary>
        /// Returns this class's fully qualified name as a fixed string, so renaming or moving the
        /// class leaves it unchanged.
        /// </summary>
        public string ControllerClass {
            get {
                return "Galmelio.CRM.Visitors.ActionProviders.VisitorStageChangeAndUpDateContacts";
            }
        }
        public string FormActionName
        {
            get
            {
                return "VisitorStageChangeAndUpDateContacts";
            }
        }
        public string Description
        {
            get
            {
                return "Visitor Stage Change And UpDate Contacts";
            }
        }
        /// <summary>
        /// The same Actions key is the only entry in AppliedApps.
        /// </summary>
        public UniqueKey UniqueId
        {
            get
            {
                return Actions.VisitorStageChangeAndUpDateContacts;
            }
        }

        public int ActionType
        {
            get
            {
                return 2;
            }
        }
        /// <summary>
        /// Returns null without reading its arguments; this provider's work is all in ExecuteAsync.
        /// </summary>
        public ActionResponse<ExpandoObject> Execute(ActionRequest request, object IdValue, ExpandoObject obj, List<DocParameter> docParametersList, ref long defaultPKValue)
        {
            return null;
        }

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            // All reads and writes below share this transaction. It is committed or rolled back
            // here only when StartedLocal is true, so an enclosing caller that already began one
            // keeps control of it.
            using (var contactTransaction = await ((Request)request).BeginTransactionAsync())
            {
                        var idValue = providerObject.IdValue;
                        // curRequest is used for the visitor query, the stage lookup and the
                        // current user's id in the createdby fields.
                        var curRequest = SelectRequest.FromRequest(((Request)request));
                        var obj = providerObject.RequestObject;
                        var docParametersList = providerObject.DocParametersList;
                     
                        dynamic mappedObject = new Dictionary<string, object>();

                        // Returned as PkValue in the response; only the non-check-in branch
                        // replaces it, with the visitor id.
                        long defaultPKValue = providerObject.DefaultPKValue;
                        var _stageManager = DependencyConfig.Resolve<IStageManager>();
                        
                        // The request object is read as a dictionary and must hold the keys
                        // "DocParameters" and "RequestObj".
                        IDictionary<string, object> requestObj = obj;

                        // DocParameters comes from the request object itself, not from
                        // providerObject.DocParametersList.
                        List<DocParameter> DocParameters = (dynamic)requestObj["DocParameters"];
                        var connection = GetConnection((Request)request);
                        ExpandoObject requestObject = (dynamic)requestObj["RequestObj"];
                        IDictionary<string, object> DocOption = requestObject;

                        // Find returns the first entry whose DocType is galmeliocrm_visitors, or
                        // null when there is none.
                        var parents = DocParameters.Find(x => x.DocType == "galmeliocrm_visitors");

                        if (parents != null)
                        {

                            // The visitor id and type come from the galmeliocrm_visitors entry in
                            // DocParameters; if that entry is absent, nothing is updated and the
                            // method still returns success with the incoming DefaultPKValue.
                            var _visitorId = Convert.ToInt64(((IDictionary<string, object>)parents.Parameters)["visitorid"]);
                            // visitortype picks both the stage status and whether a user is
                            // created. For example, 1 gives CheckIn plus a user, 2 gives
                            // Pre-Invite with no user, and 3 gives Pre-Invite plus a user.
                            var visitorType = Convert.ToInt64(((IDictionary<string, object>)parents.Parameters)["visitortype"]);

                            // Both joins are inner joins. A visitor with no matching stage, or a
                            // stage with no matching status row, returns no rows, and then neither
                            // the stage update nor the user creation happens.
                            var contactSelect = new Select("galmeliocrm_visitors")
                           .Columns("galmeliocrm_visitors.installedappid",
                              "galmeliocrm_visitors.fullname",
                              "galmeliocrm_visitors.mobilenumber",
                              "galmeliocrm_visitors.emailid",
                              "galmeliocrm_visitors.photourl",
                              "ellano_stagestatus.stageStatusName",
                              "ellano_stagestatus.RefStatusId")
                             .InnerJoin("ellano_stages", Exp.EqColumns("ellano_stages.stageid", "galmeliocrm_visitors.stageid"))
                             .InnerJoin("ellano_stagestatus", Exp.EqColumns("ellano_stagestatus.stagestatusid", "ellano_stages.stagestatusid"))
                           .Where("galmeliocrm_visitors.visitorid", _visitorId);

                            // The parameter name matches the column used in the Where clause.
                            var prm = new List<Parameter>();
                            prm.Add(new Parameter("@galmeliocrm_visitors.visitorid", _visitorId));
                            var _dtVisitor = GetDataTable(curRequest, contactSelect, prm);
                            // These defaults are overwritten inside the row loop. With several
                            // rows, the user and contact get the last row's values.
                            string mobileNumber = "";
                            string email = "";
                            long installedappId = 0;
                            string _name = "";
                            string _stagestatus = "";
                            string _photoUrl = "";

                            if (_dtVisitor.Rows.Count > 0)
                            {
                                // The status name is chosen from the type alone; the joined
                                // stageStatusName and RefStatusId columns are not read.
                                if (visitorType == 1)
                                {
                                    _stagestatus = "CheckIn";
                                }
                                else
                                {
                                    _stagestatus = "Pre-Invite";
                                    // For every type other than 1, the returned PkValue becomes
                                    // the visitor id.
                                    defaultPKValue = _visitorId;
                                }

                                // Each row gives an installed app id for the stage lookup. Every
                                // update targets the same visitorid, so the last row's stage is
                                // the one that stays.
                                for (int j = 0; j < _dtVisitor.Rows.Count; j++)
                                {
                                    mobileNumber = Convert.ToString(_dtVisitor.Rows[j]["mobileNumber"]);
                                    email = Convert.ToString(_dtVisitor.Rows[j]["emailid"]);
                                    installedappId = Convert.ToInt64(_dtVisitor.Rows[j]["installedAppId"]);
                                    _name = Convert.ToString(_dtVisitor.Rows[j]["fullname"]);
                                    _photoUrl = Convert.ToString(_dtVisitor.Rows[j]["photourl"]);

                                    // The stage is looked up per installed app, so the same status
                                    // name can map to a different stage id in each app.
                                    var stage = await _stageManager.GetStageByStageStatusAsync(curRequest, installedappId, _stagestatus);
                                    // The stage id is taken from the lookup result and written to
                                    // the visitor's stageid column.
                                    var _stageId = stage.Result.StageId;
                                    var updateVisitor = new Update("galmeliocrm_visitors")
                                                        .Value("stageid", _stageId)
                                                        .Where(Exp.Eq("visitorId", _visitorId));
                                    // This update uses the synchronous Execute on the same
                                    // request, so it runs inside the transaction opened above.
                                    _repository.Execute(request, updateVisitor);
                                }
                            }
                            
                             // Only visitors whose type is not 2 get a user account and contact.
                             // If no visitor row was found, no user or contact is created.
                             var visitorType1 = Convert.ToInt64(((IDictionary<string, object>)parents.Parameters)["visitortype"]);

                            if(visitorType1 != 2 && _dtVisitor.Rows.Count > 0)
                         {
                            // IsIdentity is true and Id is 0, so userid is not supplied here; the
                            // id of the saved row is read back from the save result's "_Id" entry.
                            var option = new Ellano.Platform.Data.EntityOptions()
                                {
                                    IsIdentity = true,
                                    IsNewEntity = true,
                                    TableName = "ellanocmn_users",
                                    PkColumn = "userid",
                                    IsExcludeFromAudit = false,
                                    Id = 0
                                };
                            // The name, phone, email and installed app come from the visitor row,
                            // and statusid starts at 1.
                            dynamic mapObj = new Dictionary<string, object>();
                            mapObj.Add("username", _name);
                            mapObj.Add("createdby", curRequest.Identity.UserId);
                            mapObj.Add("createddate", DateTime.Now);
                            mapObj.Add("versionguid", Guid.NewGuid());
                            mapObj.Add("statusid", 1);
                            mapObj.Add("installedappid", installedappId);
                            mapObj.Add("phonenumber", mobileNumber);
                            mapObj.Add("emailaddress", email);
                            dynamic userSaveResult = await _repository.SaveAsync(request, option, mapObj);
                            // On a failed save, the transaction is rolled back only if it began
                            // locally, and the error code "1" is returned before any contact is
                            // written.
                            if (userSaveResult.Status == ResponseStatus.Error)
                            {
                                if(contactTransaction.StartedLocal)
                                         await ((Request)request).RollbackTransactionAsync();
                                return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "user Are Not Saved");

                            }

                        // A second transaction is begun on the same request around the contact
                        // save and the visitor link.
                        using (var contactTransaction1 = await ((Request)request).BeginTransactionAsync())
                        {
                                long _userId = 0;
                                var userResult = userSaveResult.Result as Dictionary<string, object>;
                                // "_Id" in the user save result holds the new user's id, and it
                                // becomes the contact's key.
                                _userId = Convert.ToInt64(userResult["_Id"]);

                                // IsIdentity is false because contactid is supplied explicitly as
                                // the user id, so the user and the contact share one key value.
                                var contactOption = new Ellano.Platform.Data.EntityOptions()
                                {
                                    IsIdentity = false,
                                    IsNewEntity = true,
                                    TableName = "galmeliocrm_contacts",
                                    PkColumn = "contactid",
                                    IsExcludeFromAudit = false,
                                    Id = 0
                                };
                                dynamic contactMapObj = new Dictionary<string, object>();
                                contactMapObj.Add("contactid", _userId);
                                contactMapObj.Add("contactname", _name);
                                contactMapObj.Add("photourl", _photoUrl);
                                contactMapObj.Add("createdby", curRequest.Identity.UserId);
                                contactMapObj.Add("createddate", DateTime.Now);
                                contactMapObj.Add("versionguid", Guid.NewGuid());
                                contactMapObj.Add("statusid", 1);
                                contactMapObj.Add("installedappid", installedappId);

                                dynamic contactSaveResult = await _repository.SaveAsync(request, contactOption, contactMapObj);
                                // Same handling as the user save: roll back if the transaction
                                // began locally, then return error code "1".
                                if (contactSaveResult.Status == ResponseStatus.Error)
                                {
                                if (contactTransaction.StartedLocal)
                                        await ((Request)request).RollbackTransactionAsync();
                                return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Contacts Are Not Saved");

                                }

                                // Links the visitor to the new contact by storing the shared user
                                // and contact id in contactid.
                                var updateVisitor = new Update("galmeliocrm_visitors")
                            .Value("contactid", _userId)
                            .Where(Exp.Eq("visitorid", _visitorId));
                            var updateVisitor2 = await _repository.ExecuteAsync(request, updateVisitor);

                        }

                     }

                     }

                     // The response carries the whole incoming request object as Obj. PkValue is
                     // either the incoming DefaultPKValue or, for non-check-in visitors, the
                     // visitor id.
                     var response = new FormActionResponse();
                  
                        response.Obj = requestObj as ExpandoObject;
                        response.PkValue = defaultPKValue;
                        // The commit happens only when this method began the transaction;
                        // otherwise the caller commits it.
                        if (contactTransaction.StartedLocal)
                            await ((Request)request).CommitTransactionAsync();
                        return ActionResponse<FormActionResponse>.CreateSuccessResponse("success", response);
            }
            }
            /// <summary>
            /// Lists this action's own key as the only applied entry.
            /// </summary>
            public List<UniqueKey> AppliedApps
        {
            get
            {
                return new List<UniqueKey>() { Galmelio.CRM.Visitors.Actions.VisitorStageChangeAndUpDateContacts };
            }
        }
    }
}
