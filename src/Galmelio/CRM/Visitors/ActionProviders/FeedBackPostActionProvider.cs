/*
 * Handles a feedback form's post-action by checking the visitor out. It reads a unique id and a
 * JSON feedback payload from the nested request object, then finds the matching visitor. It moves
 * that visitor to the "CheckOut" stage of its installed app and inserts a check-out row holding
 * the rating and comments, all inside one transaction. If the save fails, it rolls back when the
 * transaction was opened here and returns an error. Otherwise it returns the incoming request
 * object with the default primary key value.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using System.Collections.Generic;
using Galmelio.CRM.Visitors.Infos;
using Galmelio.CRM.Visitors.Managers;
using Ellano.Data;
using Ellano.Dependency;
using System.Text.Json;
using CRM.Visitors.Request;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;
using System.Data;
using Ellano.Platform.Keys;
using Galmelio.CRM;
using ProviderExecutionType = Ellano.Platform.Forms.Enums.FormActionProvider;

namespace Galmelio.CRM.Visitors.ActionProviders
{
    /// <summary>
    /// Registered under the Actions.FeedBack key, which both UniqueId and AppliedApps return.
    /// </summary>
    internal class FeedBackPostActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => "Galmelio.CRM.Visitors.ActionProviders.FeedBackPostActionProvider";
        public string FormActionName => "FeedBack";
        public string Description => "Feed Back Pos tAction Provider";
        public UniqueKey UniqueId => Actions.FeedBack;
        /// <summary>
        /// The PostAction enum member is cast to int because the interface exposes the action type
        /// as an integer.
        /// </summary>
        public int ActionType => (int)ProviderExecutionType.PostAction;

        public ActionResponse<ExpandoObject> Execute(ActionRequest request, object IdValue, ExpandoObject obj, List<DocParameter> docParametersList, ref long defaultPKValue)
        {
            // The synchronous entry point does nothing and returns null; all work happens in
            // ExecuteAsync.
            return null;
        }
        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            // Every read, update and insert below runs on the transaction opened here, and the
            // using block disposes it on every return path.
            using (var transaction = await request.BeginTransactionAsync())
            {
                var idValue = providerObject.IdValue;
                var selectRequest = SelectRequest.FromRequest(request);
                var requestObj = providerObject.RequestObject;
                var docParameters = providerObject.DocParametersList;
                var availVids = new Dictionary<string, object>();
                var defaultValue = providerObject.DefaultPKValue;
                var stageManager = DependencyConfig.Resolve<IStageManager>();
                var visitorManager = DependencyConfig.Resolve<IVisitorManager>();
                IDictionary<string, object> dic = requestObj;
                var conn = GetConnection(request);
                // The provider object must hold a "RequestObj" entry that is an ExpandoObject; a
                // missing key throws KeyNotFoundException, and any other type fails the conversion
                // at runtime.
                dynamic innerRequestObj = dic["RequestObj"];
                ExpandoObject exo = innerRequestObj;
                IDictionary<string, object> innerFields = exo;
                // Passing the string through Convert.ChangeType to object and back yields the same
                // text, so uniqueID is simply the field's string. A missing or null field throws.
                var uniqueID = System.Convert.ChangeType(innerFields["uniqueid"].ToString(), typeof(object)).ToString();
                var deserializeStringResult = System.Convert.ChangeType(innerFields["feedbackrating"].ToString(), typeof(object)).ToString();
                // The "feedbackrating" field carries JSON text for a VisitorRequest. Malformed
                // JSON throws JsonException, and the literal null yields a null result, which
                // makes the next line throw.
                var result = System.Text.Json.JsonSerializer.Deserialize<VisitorRequest>(deserializeStringResult);
                var comments = result.Comments;
                var rating = result.Rating;

                // If no visitor matches the unique id, nothing is updated or saved, yet the method
                // still returns success.
                var visitorResponse = await visitorManager.GetpreVisitorsAsync(selectRequest, uniqueID);

                if (visitorResponse.Result != null)
                {
                    var visitorId = System.Convert.ToInt64(visitorResponse.Result.VisitorId);
                    // The inner joins drop any visitor that lacks a stage or stage status, so such
                    // a visitor yields zero rows.
                    var visitorDataSet = new Select("galmeliocrm_visitors")
                                    .Columns("galmeliocrm_visitors.installedappid",
                                             "galmeliocrm_visitors.fullname",
                                             "galmeliocrm_visitors.mobilenumber",
                                             "galmeliocrm_visitors.emailid",
                                             "galmeliocrm_visitors.photourl",
                                             "ellano_stagestatus.stageStatusName",
                                             "ellano_stagestatus.RefStatusId")
                                    .InnerJoin("ellano_stages", Exp.EqColumns("ellano_stages.stageid", "galmeliocrm_visitors.stageid"))
                                    .InnerJoin("ellano_stagestatus", Exp.EqColumns("ellano_stagestatus.stagestatusid", "ellano_stages.stagestatusid"))
                                    .Where("galmeliocrm_visitors.visitorid", visitorId);
                    var prm = new List<Parameter>();
                    // The parameter name is built from the column used in the Where clause above.
                    prm.Add(new Parameter("@galmeliocrm_visitors.visitorid", visitorId));
                    var visitorDataSetResult = GetDataTable(selectRequest, visitorDataSet, prm);

                    var StageStatusName = "";
                    // With zero rows, the visitor keeps its stage and no check-out record is
                    // written.
                    if (visitorDataSetResult.Rows.Count > 0)
                    {
                        //Move the visitor to the CheckOut stage
                        StageStatusName = "CheckOut";
                        for (var i = 0; i < visitorDataSetResult.Rows.Count; i++)
                        {
                            // DataRow lookup by name falls back to a case-insensitive match, so
                            // "installedAppId" finds the installedappid column.
                            var installedAppID = Convert.ToInt64(visitorDataSetResult.Rows[i]["installedAppId"]);
                            // Finds the stage whose status name is "CheckOut" for this app; a null
                            // Result would throw on the next line.
                            var stageResponse = await stageManager.GetStageByStageStatusAsync(selectRequest, installedAppID, StageStatusName);
                            var stageIDSet = stageResponse.Result.StageId;
                            // Each row updates the same visitor, so with two rows stageid is
                            // written twice and the last row's stage remains.
                            var stageUpdate = new Update("galmeliocrm_visitors").Value("stageid", stageIDSet).Where(Exp.Eq("visitorId", visitorId));
                            _repository.Execute(request, stageUpdate);
                        }
                        //Save the visitor check out record with its entity options
                        var visitorCheckOutEntity = new EntityOptions()
                        {
                            IsIdentity = true,
                            IsNewEntity = true,
                            TableName = "galmeliocrm_visitorcheckout",
                            PkColumn = "visitorcheckoutid",
                            IsExcludeFromAudit = false,
                            Id = 0
                        };
                        // Typed as dynamic, so the Add calls bind at runtime to the dictionary's
                        // Add method.
                        dynamic postadObject = new Dictionary<string, object>();

                        postadObject.Add("createdby", selectRequest.Identity.UserId);
                        postadObject.Add("createddate", DateTime.Now);

                        postadObject.Add("checkoutdate", DateTime.Now);
                        postadObject.Add("comments", comments);
                        // Convert.ToInt32 turns "4" into 4 and a null rating into 0; non-numeric
                        // text throws FormatException.
                        postadObject.Add("rating", Convert.ToInt32(rating));
                        // A fresh GUID is generated for every check-out record.
                        postadObject.Add("versionguid", Guid.NewGuid());
                        postadObject.Add("uniqueid", uniqueID);
                        postadObject.Add("statusid", 1);
                        // The app and visitor ids come from the lookup result, not from the query
                        // rows.
                        postadObject.Add("installedappid", visitorResponse.Result.Installedappid);
                        postadObject.Add("visitorid", visitorResponse.Result.VisitorId);


                        var checkOutSaveResult = await _repository.SaveAsync(request, visitorCheckOutEntity, postadObject);

                        if (checkOutSaveResult.Status == ResponseStatus.Error)
                        {
                            // The rollback runs only when this call opened the transaction, which
                            // leaves an outer caller's transaction for that caller to handle.
                            if (transaction.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }
                            return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Visitor Check Out Data Not Saved");
                        }
                    }
                }

                var resultObj = new FormActionResponse();
                // The original request object is returned unchanged, and PkValue passes through
                // the provider's default value.
                resultObj.Obj = dic as ExpandoObject;
                resultObj.PkValue = defaultValue;
                return ActionResponse<FormActionResponse>.CreateSuccessResponse("success", resultObj);
            }
        }
        /// <summary>
        /// A new single-item list is built on each access.
        /// </summary>
        public List<UniqueKey> AppliedApps => new List<UniqueKey>
        {
            Actions.FeedBack
        };
    }
}
