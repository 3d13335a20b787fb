using System;
using System.Collections.Generic;
using System.Text;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Platform.Forms.Infos;
using System.Linq;
using Exp = Ellano.Data.Expressions.Exp;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using System.Threading.Tasks;
using DocType = Ellano.Platform.Forms.Infos.DocType;
using DocProperty = Ellano.Platform.Forms.Infos.DocProperty;
#pragma warning disable 1591
namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager
    {
        /// <summary>
        /// Save Form with validation
        /// </summary>
        /// <param name="request">Action Request</param>
        /// <param name="obj">Form Save Request</param>
        /// <returns>Action Response</returns>
        public async Task<ActionResponse<Infos.Form>> SaveFormAsync( ActionRequest request,Requests.Form obj)
        {
            Infos.Form form = new Infos.Form();
            FormEntity entity = new FormEntity();
            ActionResponse validate = await obj.ValidateAsync(request);
            if (validate.Status == ResponseStatus.Error)
            {
                return ActionResponse<Infos.Form>.CreateErrorResponse("417", validate.Code);
            }
            try
            {
                using (RequestTransaction transaction = await request.BeginTransactionAsync())
                {
                    ActionResponse<FormEntity> response = null;
                    long Id = obj.FormId;
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);
                    if (Id == 0)
                        entity.__IsNewEntity = true;
                    else
                    {
                        SelectRequest entityRequest = new SelectRequest(request.Transaction)
                        {
                            Identity = request.Identity
                        };
                        entity = await BaseManager._repository.GetAsync<FormEntity>(entityRequest, obj.FormId);
                        Id = entity.__Id;
                    }

                    entity.__Id = Id;
                    entity.DocTypeId = obj.DocTypeId;
                    entity.FormTypeId = (long)obj.FormTypeId;
                    entity.FormName = obj.FormName;
                    entity.JsText = obj.JsText;
                    entity.JsUrl = obj.JsUrl;
                    entity.DefaultJsUrl = obj.DefaultJsUrl;
                    entity.FormJsVariableName = obj.FormJsVariableName;
                    entity.ParentFormId = obj.ParentFormId;
                    entity.FormUniqueId = obj.FormUniqueId;
                    entity.IsDefault = obj.IsDefault;
                    entity.IsDefaultFormChanged = obj.IsDefaultFormChanged;
                    entity.FormJson = obj.FormJson;
                    entity.ReportId = obj.ReportId;
                    entity.FormInstalledAppId = obj.FormInstalledAppId;
                    entity.EditFormName = obj.EditFormName;
                    entity.SuccessMessage = obj.SuccessMessage;
                    entity.OnSuccessFunction = obj.OnSuccessFunction;
                    entity.EditFormSuccessMessage = obj.EditFormSuccessMessage;
                    entity.TemplateText = obj.TemplateText;
                    if(!string.IsNullOrEmpty(obj.RemoteId))
                    {
                        entity.remoteid = obj.RemoteId;
                    }

                    response = await BaseManager._repository.SaveAsync<FormEntity>(request, entity);

                    if (response.Status == ResponseStatus.Success)
                    {
                        entity = response.Result;
                        SelectResponse<Infos.Form> selectResponse = await GetFormAsync(selectRequest,entity.__Id);
                        form = selectResponse.Result;
                        if (transaction.StartedLocal)
                        {
                            await request.CommitTransactionAsync();
                        }
                        String code = "Form Saved Successfuly";
                        return ActionResponse<Infos.Form>.CreateSuccessResponse(code, form);
                    }
                    else
                    {
                        if (transaction.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }
                        return ActionResponse<Infos.Form>.CreateErrorResponse("417", "Failed");
                    }
                }
            }
            catch (Exception ex)
            {
                return ActionResponse<Infos.Form>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        /// <summary>
        /// Gets All Forms Details
        /// </summary>
        /// <param name="InstalledAppId">Installed App Id</param>
        /// <param name="FromDate">From Date</param>
        /// <param name="ToDate">To Date</param>
        /// <param name="IsLock">Is Lock</param>
        /// <returns>Select Response</returns>
        public async Task<ActionResponse> GetFormsAsync(ActionRequest request,long InstalledAppId, DateTime FromDate, DateTime ToDate, bool IsLock)
        {
            SelectRequest selectRequest = SelectRequest.FromRequest(request);
            Apps.Managers.IAppManager appManager = new Apps.Managers.AppManager(request, selectRequest);
            SelectResponse<Apps.Infos.InstalledApp> appResponse = await appManager.GetInstalledAppAsync(InstalledAppId);
            var resultObjects = new Dictionary<string, object>()
            {
                { "Total", 0 },
                { "Forms", new List<DocType>() }
            };
            if (appResponse.Status == ResponseStatus.Success)
            {
                string remoteId = appResponse.Result.RemoteId;
                Exp remoteIdClause = Exp.And.Equal("reg::remoteid", remoteId);
                string remoteIdCondition = (remoteIdClause as Sql).ToString().Substring(4);
                SelectResponse<DocType> docTypes = await BaseManager._repository.SelectAsync<DocType>("SELECT reg::remoteid, reg::market, reg::doctypename FROM docstypes reg"+
                    " WHERE" + remoteIdCondition + " AND (reg::doctypename != ''  )" , 1, 50, "asc");

                //Get all doc type IDs
                var listDocTypeIDs = docTypes.Result.Select(x => x.DocTypeId.ToString()).ToArray();
                string formTypeIds = string.Join(",", listDocTypeIDs);
                if (!string.IsNullOrEmpty(formTypeIds))
                {
                    Exp whereClause = null;

                    if (!string.IsNullOrEmpty(formTypeIds))
                    {
                        Exp wExp = Exp.And.Equal("FormTypeId", 2).In("FormTypeId", Exp.Int(formTypeIds));
                        whereClause = whereClause != null ? whereClause.And(wExp) : wExp;
                    }    
                    Update up = new Update()
                    .Update(selectRequest.version, "FormEntity")
                    .Set("islock", "true");
                    if (whereClause != null)
                        up.Where(whereClause);

                    var updateresult = await BaseManager._repository.ExecuteAsync(up.Constrain(selectRequest));
                    if (updateresult.Status == ResponseStatus.Error)
                    {
                        return updateresult;
                    }
                }
                foreach (DocType docType in docTypes.Result)
                {
                    SelectResponse<DocProperty> docTypeProperties = await BaseManager._repository.SelectAsync<DocProperty>("SELECT reg::fieldname, reg::datatype, reg::recorderindex" +
                    " FROM docproperties reg"+
                    " WHERE (reg::doctypeid = "+docType.DocTypeId+"  ) AND (( ( reg::isreferenceddatafield = false  ) AND ( reg::recorderindex >= 0  ) AND ( reg::isvisible = true  ) AND ( reg::isdeleted = false  ))) AND" + remoteIdCondition + " ORDER BY reg::recorderindex asc", 1, 50, "asc");
                    if (docTypeProperties.Status == ResponseStatus.Error)
                    {
                        return docTypeProperties;
                    }

                    StringBuilder sb = new StringBuilder();
                    Exp whereClause = null;
                    string fields = string.Join(",", docTypeProperties.Result.Select(x => x.FieldName.ToString()).ToList().Select(f => $"reg::{f}"));
                    sb.Append($"SELECT reg::postedon, {fields}, reg::remoteid FROM {docType.DocTypeName} reg");

                    Exp wExp = Exp.And.Equal("reg::doctypeid", docType.DocTypeId).Equal("reg::remoteid", remoteId).
                                Equal("reg::isdeleted", false).Less("reg::postedon", ToDate).Greater("reg::postedon", FromDate);

                    whereClause = whereClause != null ? whereClause.And(wExp) : wExp;

                    SelectResponse<dynamic> docs = await BaseManager._repository.SelectAsync<dynamic>(sb + " WHERE" + (whereClause as Sql).ToString().Substring(4) + "ORDER BY reg::postedon asc", 1, 10, "asc");

                    docType.Docs = new List<dynamic>();
                    foreach (dynamic d in docs.Result)
                    {
                        docType.Docs.Add(d);
                    }
                    resultObjects["Forms"] = docType;
                    resultObjects["Total"] = docs.Result.Count;
                }
                string code = "";
                return ActionResponse.CreateSuccessResponse(code, resultObjects);
            }
            else
            {
                return appResponse;
            }
        }

        /// <summary>
        /// Gett all Form
        /// </summary>
        /// <param name="selectRequest">Select Request</param>
        /// <returns>Select Response</returns>
        public async Task<SelectResponse<Infos.Form>> GetAllFormAsync(SelectRequest selectRequest)
        {
            SelectResponse<Infos.Form> response = new SelectResponse<Infos.Form>();
            try
            {
                response = await BaseManager._repository.SelectAsync<Infos.Form>(selectRequest);
            }
            catch (Exception ex)
            {
                response = SelectResponse<Infos.Form>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
            return response;
        }

        /// <summary>
        /// Gets Forms
        /// </summary>
        /// <param name="selectRequest">Select Request</param>
        /// <param name="formId">Form Id</param>
        /// <returns>Select Response</returns>
        public async Task<SelectResponse<Infos.Form>> GetFormAsync(SelectRequest selectRequest, Int64 formId)
        {
            SelectResponse<Infos.Form> response = new SelectResponse<Infos.Form>();
            try
            {
                Sql sql = new Sql("SELECT * FROM FormRecords WHERE __Id=" + formId);
                response = await BaseManager._repository.ExecuteReaderAsync<Infos.Form>(selectRequest, sql);
            }
            catch (Exception ex)
            {
                response = SelectResponse<Infos.Form>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
            return response;
        }
    }
}
