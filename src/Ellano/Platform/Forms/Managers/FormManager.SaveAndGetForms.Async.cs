/*
 * Saves forms and reads them back, sometimes as whole lists grouped by doc type. SaveFormAsync
 * validates the request and loads the stored entity or marks a new one. It then copies the
 * request's fields, saves, and rereads the form through GetFormAsync, committing only when it
 * began the transaction. GetFormsAsync uses an installed app's remote id to scope its queries. It
 * lists that app's doc types, sets islock on matching forms, and gathers each doc type's visible
 * properties and recent documents. SaveDefaultFormAsync chains SaveFormAsync, SaveSectionAsync,
 * SaveFormPropertyAsync and SaveFormRoleAsync inside one transaction.
 */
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
using Ellano.Dependency;
using Ellano.Platform.Managers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Forms.Enums;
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
            // Both start as empty objects; entity is replaced by the stored one when the request
            // carries a FormId.
            Infos.Form form = new Infos.Form();
            FormEntity entity = new FormEntity();
            // Validation runs before any transaction is opened; a failed validation returns code
            // "417" with the validation's Code as the message.
            ActionResponse validate = await obj.ValidateAsync(request);
            if (validate.Status == ResponseStatus.Error)
            {
                return ActionResponse<Infos.Form>.CreateErrorResponse("417", validate.Code);
            }
            try
            {
                // Commit and rollback below happen only when StartedLocal is true; otherwise the
                // outcome is left to whoever began the transaction.
                using (RequestTransaction transaction = await request.BeginTransactionAsync())
                {
                    ActionResponse<FormEntity> response = null;
                    long Id = obj.FormId;
                    // Built from the incoming request before the save and used once afterwards to
                    // reread the saved form.
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);
                    // A FormId of 0 marks a new entity and leaves Id at 0. Any other id loads the
                    // stored entity through a request bound to request.Transaction, and Id is
                    // taken from that entity.
                    if (Id == 0)
                        entity.__IsNewEntity = true;
                    else
                    {
                        SelectRequest entityRequest = new SelectRequest(request.Transaction)
                        {
                            Identity = request.Identity
                        };
                        entity = await _repository.GetAsync<FormEntity>(entityRequest, obj.FormId);
                        Id = entity.__Id;
                    }

                    // Every field below is overwritten from the request, empty values included,
                    // except remoteid. remoteid changes only when RemoteId is non-empty, so an
                    // update without one keeps the stored value.
                    entity.__Id = Id;
                    entity.DocTypeId = obj.DocTypeId;
                    // FormTypeId is an enum on the request and is stored as its numeric value.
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

                    // On success the returned entity replaces the local one, so a new form's __Id
                    // is the one assigned by the save.
                    response = await _repository.SaveAsync<FormEntity>(request, entity);

                    if (response.Status == ResponseStatus.Success)
                    {
                        entity = response.Result;
                        // GetFormAsync ANDs a FormId filter onto selectRequest, and its Result
                        // becomes the form returned to the caller.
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
                        // Any non-success save returns code "417" with the message "Failed".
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
                // The error code is built from the class name, the current method name and the
                // exception message.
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
            // The app manager is resolved from DependencyConfig at call time, and the app's
            // RemoteId scopes every query below.
            Apps.Managers.IAppManager appManager = DependencyConfig.Resolve<Apps.Managers.IAppManager>();
            SelectResponse<Apps.Infos.InstalledApp> appResponse = await appManager.GetInstalledAppAsync(selectRequest, InstalledAppId);
            // Starts with Total 0 and an empty Forms list, which is what the caller gets when the
            // app has no doc types.
            var resultObjects = new Dictionary<string, object>()
            {
                { "Total", 0 },
                { "Forms", new List<DocType>() }
            };
            if (appResponse.Status == ResponseStatus.Success)
            {
                string remoteId = appResponse.Result.RemoteId;
                // The same remote-id condition is reused in the property query and the document
                // query.
                Exp remoteIdClause = Exp.Eq("reg.remoteid", remoteId);
                // Reads at most 50 doc types with a non-empty name; the SQL text and its
                // parameters are both rendered for _dbContext.Dialect.
                Select docTypesSql = new Select("docstypes reg").Columns("reg.remoteid", "reg.market", "reg.doctypename").Where(remoteIdClause & !Exp.Eq("reg.doctypename", "")).SetMaxResults(50);
                SelectResponse<List<DocType>> docTypes = new SelectResponse<List<DocType>> { Result = await _dbContext.GetListAsync<DocType>(GetConnection(selectRequest), docTypesSql.ToString(_dbContext.Dialect), InstructionType.Sql, docTypesSql.GetParameters(_dbContext.Dialect)) };

                //Get all doc type IDs
                var listDocTypeIDs = docTypes.Result.Select(x => x.DocTypeId.ToString()).ToArray();
                // Empty when no doc types were found, which skips the islock update entirely.
                string formTypeIds = string.Join(",", listDocTypeIDs);
                if (!string.IsNullOrEmpty(formTypeIds))
                {
                    Exp whereClause = null;

                    if (!string.IsNullOrEmpty(formTypeIds))
                    {
                        // Both conditions apply together; for doc type ids 5 and 7 the filter is
                        // FormTypeId = 2 AND FormTypeId IN (5, 7).
                        Exp wExp = Exp.Eq("FormTypeId", 2) & Exp.In("FormTypeId", listDocTypeIDs.Select(long.Parse));
                        whereClause = whereClause != null ? whereClause & wExp : wExp;
                    }    
                    // Sets islock to true on the form entity's table for the rows matched by
                    // whereClause.
                    Update up = new Update(new FormEntity().__TableName)
                    .Value("islock", true);
                    if (whereClause != null)
                        up.Where(whereClause);

                    // A failed update is returned as it is, before any documents are read.
                    var updateresult = await _repository.ExecuteAsync(request, up);
                    if (updateresult.Status == ResponseStatus.Error)
                    {
                        return updateresult;
                    }
                }
                foreach (DocType docType in docTypes.Result)
                {
                    // Keeps visible, non-deleted, non-referenced properties with recorderindex of
                    // 0 or more, ordered by recorderindex, at most 50. fieldname is aliased so it
                    // fills DocPropertyName.
                    Select docPropertiesSql = new Select("docproperties reg").Columns("reg.fieldname as docpropertyname", "reg.datatype", "reg.recorderindex")
                    .Where(Exp.Eq("reg.doctypeid", docType.DocTypeId) & Exp.Eq("reg.isreferenceddatafield", false) & Exp.Ge("reg.recorderindex", 0) & Exp.Eq("reg.isvisible", true) & Exp.Eq("reg.isdeleted", false) & remoteIdClause).OrderBy("reg.recorderindex", true).SetMaxResults(50);
                    SelectResponse<List<DocProperty>> docTypeProperties = new SelectResponse<List<DocProperty>> { Result = await _dbContext.GetListAsync<DocProperty>(GetConnection(selectRequest), docPropertiesSql.ToString(_dbContext.Dialect), InstructionType.Sql, docPropertiesSql.GetParameters(_dbContext.Dialect)) };

                    // Columns are postedon, then each property field, then remoteid; fields a and
                    // b give reg.postedon, reg.a, reg.b, reg.remoteid.
                    List<string> fields = docTypeProperties.Result.Select(x => "reg." + x.DocPropertyName).ToList();
                    // The doc type's name is used directly as the table to read its documents
                    // from.
                    Select docsSql = new Select($"{docType.DocTypeName} reg").Columns(fields.Prepend("reg.postedon").Append("reg.remoteid").ToArray());

                    // Both date bounds are exclusive, so a document posted exactly at FromDate or
                    // ToDate is left out.
                    Exp whereClause = Exp.Eq("reg.doctypeid", docType.DocTypeId) & remoteIdClause &
                                Exp.Eq("reg.isdeleted", false) & Exp.Lt("reg.postedon", ToDate) & Exp.Gt("reg.postedon", FromDate);

                    // At most 10 documents per doc type, ordered by postedon.
                    docsSql.Where(whereClause).OrderBy("reg.postedon", true).SetMaxResults(10);
                    SelectResponse<List<dynamic>> docs = new SelectResponse<List<dynamic>> { Result = await _dbContext.GetListAsync<dynamic>(GetConnection(selectRequest), docsSql.ToString(_dbContext.Dialect), InstructionType.Sql, docsSql.GetParameters(_dbContext.Dialect)) };

                    // Each doc type's Docs list is rebuilt here from the query rows.
                    docType.Docs = new List<dynamic>();
                    foreach (dynamic d in docs.Result)
                    {
                        docType.Docs.Add(d);
                    }
                    ((List<DocType>)resultObjects["Forms"]).Add(docType);
                    // Total counts documents, not doc types; three doc types returning 10, 4 and 0
                    // rows give 14.
                    resultObjects["Total"] = (int)resultObjects["Total"] + docs.Result.Count;
                }
                string code = "";
                return ActionResponse.CreateSuccessResponse(code, resultObjects);
            }
            else
            {
                // A failed app lookup passes its own code and message through.
                return ActionResponse.CreateErrorResponse(appResponse.Code, appResponse.Message);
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
                // The caller's filter is passed unchanged, so it alone decides which form is
                // returned.
                response = await GetSingleAsync<Infos.Form>(selectRequest);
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
                // ANDs the id condition onto the filter already on selectRequest and stores it
                // back, so the request object itself now carries the FormId filter.
                selectRequest.Filter(selectRequest.Filter() & Exp.Eq(Infos.Form.Property.FormId.ToString(), formId));
                response = await GetSingleAsync<Infos.Form>(selectRequest);
            }
            catch (Exception ex)
            {
                response = SelectResponse<Infos.Form>.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
            return response;
        }
    

        /// <summary>
        /// Gets a form by id. With IsUpdate the form's cached save layout is dropped, so the next
        /// save of the form rebuilds it.
        /// </summary>
        public async Task<SelectResponse<Infos.Form>> GetFormAsync(SelectRequest request, long FormId, bool IsUpdate)
        {
            // The key uses the same id, unique key and tenant that UpdateFormJsonsAsync uses when
            // it caches a form's save object.
            if (IsUpdate)
                cacheHelper.Remove(new CacheKey { Id = FormId.ToString(), UniqueKey = Resources.Variables.CacheUniqueKey, TenantId = request.Identity.TenantId });
            return await GetFormAsync(request, FormId);
        }

        /// <summary>
        /// Gets a form by its unique id in any app.
        /// </summary>
        public async Task<SelectResponse<Infos.Form>> GetFormAsync(SelectRequest request, string FormUniqueId)
        {
            // Passes 0 as the numeric argument together with the unique id to the three-argument
            // overload.
            return await GetFormAsync(request, 0, FormUniqueId);
        }

        public async Task<SelectResponse<List<Infos.Form>>> GetFormsAsync(SelectRequest request)
        {
            // Returns every form matching the request's own filters.
            return await GetListAsync<Infos.Form>(request);
        }

        /// <summary>
        /// Saves the default form of an app's doc type: the form, one section and a form property
        /// per doc property in the given order; with an app configuration its form role too.
        /// </summary>
        public async Task<ActionResponse<Infos.Form>> SaveDefaultFormAsync(ActionRequest request, Apps.Infos.InstalledApp appInfo, long AppConfigurationId, long DocTypeId, List<Requests.DocProperty> docProperties, FormType formType)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // The default form takes its name from the app title and its unique id from the
                // app. FormId is left at its default, and IsDefault is set.
                var formResult = await SaveFormAsync(request, new Requests.Form
                {
                    DocTypeId = DocTypeId,
                    FormTypeId = formType,
                    FormName = appInfo.AppTitle,
                    FormUniqueId = appInfo.UniqueId,
                    FormInstalledAppId = appInfo.InstalledAppId,
                    IsDefault = true
                });
                // A failed save or a missing form ends the whole operation and returns the save's
                // own response.
                if (formResult.Status == ResponseStatus.Error || formResult.Result == null)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return formResult;
                }
                long FormId = formResult.Result.FormId;
                var sectionResult = await SaveSectionAsync(request, new Requests.Section { FormId = FormId, SectionName = appInfo.AppTitle });
                // For the section only a missing Result is treated as failure.
                if (sectionResult.Result == null)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Infos.Form>.CreateErrorResponse("417", sectionResult.Message);
                }
                // Row indexes follow list order from 0; three properties get 0, 1 and 2.
                long RowIndex = 0;
                // A null list is treated as empty, so only the form and its section are saved.
                foreach (var docProperty in docProperties ?? new List<Requests.DocProperty>())
                {
                    var propResult = await SaveFormPropertyAsync(request, new Requests.FormProperty
                    {
                        FormId = FormId,
                        SectionId = sectionResult.Result.SectionId,
                        DocPropertyId = docProperty.DocPropertyId,
                        ControlId = docProperty.ControlId,
                        DocTypeId = DocTypeId,
                        LabelName = docProperty.DocPropertyName,
                        RowIndex = RowIndex++
                    });
                    // The first failing property rolls back everything saved so far when this call
                    // began the transaction.
                    if (propResult.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<Infos.Form>.CreateErrorResponse("417", propResult.Message);
                    }
                }
                // A form role is saved only for a non-zero configuration id.
                if (AppConfigurationId != 0)
                    await SaveFormRoleAsync(request, new Requests.FormRole { FormId = FormId, AppConfigurationId = AppConfigurationId });
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                // Returns the form as it was read back after its own save, before the section and
                // properties were added.
                return formResult;
            }
        }
}
}
