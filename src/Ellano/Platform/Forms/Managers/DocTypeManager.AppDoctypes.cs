/*
 * Reads and writes the links between doctypes and installed apps ("app doctypes") and the relation
 * rows that hang off each link, as one part of the doctype manager. Every read takes the filter
 * the caller already put on the request, ANDs its own equality or Like conditions onto it, writes
 * it back to the request, and hands the request to the shared single or list fetch. The save
 * methods open a transaction on the action request and copy that transaction onto a select request
 * built from it, so their lookups and writes run in the same transaction. They commit only when
 * this call started the transaction itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using AppDoctype = Ellano.Platform.Apps.Infos.AppDoctype;


namespace Ellano.Platform.Forms.Managers
{

    internal partial class DocTypeManager : BaseManager_Ext, IDocTypeManager
    {
        #region DocType Methods
        /// <summary>
        /// Returns one app doctype matching the given doctype and installed app. A zero id drops
        /// that condition, so with both ids zero only the caller's filter applies.
        /// SaveAppDoctypesAsync relies on this lookup to find an existing link before inserting
        /// one.
        /// </summary>
        public async Task<SelectResponse<AppDoctype>> GetDoctypesbyInstalledAppidAsync(SelectRequest request, long doctypeid, long installappid)
        {
            // Filter() reads the request's current expression; the setter call below writes the
            // combined one back, which the fetch then uses.
            Exp filter = request.Filter();
            if (doctypeid != 0)
                filter &= Exp.Eq(AppDoctype.Property.Doctypeid.ToString(), doctypeid);

            if (installappid != 0)
                filter &= Exp.Eq(AppDoctype.Property.InstalledAppId.ToString(), installappid);
            request.Filter(filter);
            return await GetSingleAsync<AppDoctype>(request);

        }


        #region GetAppDoctypeRelation
        /// <summary>
        /// Lists every relation row whose AppDocTypeId matches, on top of any filter the request
        /// already carries.
        /// </summary>
        public async Task<SelectResponse<List<AppDoctypeRelation>>> GetAppDoctypeRelationbyAppDoctypeIdAsync(SelectRequest request, long appdoctypeid)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(AppDoctypeRelation.Property.AppDocTypeId.ToString(), appdoctypeid);
            request.Filter(filter);
            return await GetListAsync<AppDoctypeRelation>(request);
        }

        /// <summary>
        /// Fetches one relation row by its own key; SaveAppDoctypeRelationsAsync uses it to re-read
        /// each row after saving.
        /// </summary>
        public async Task<SelectResponse<AppDoctypeRelation>> GetAppDoctypeRelationAsync(SelectRequest request, long AppDocTypeRelationId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(AppDoctypeRelation.Property.AppDoctypeRelationId.ToString(), AppDocTypeRelationId);
            request.Filter(filter);
            return await GetSingleAsync<AppDoctypeRelation>(request);
        }

        /// <summary>
        /// Finds the relations for a doctype within an installed app in two steps: it first
        /// resolves the app doctype link, then queries relations by that link's id. If no link is
        /// found, the empty response created here is returned.
        /// </summary>
        public async Task<SelectResponse<List<AppDoctypeRelation>>> GetAppDoctypeRelationAsync(SelectRequest request, long docTypeId, long installedAppId)
        {
            SelectResponse<List<AppDoctypeRelation>> result = new SelectResponse<List<AppDoctypeRelation>>();
            Exp _exp = request.Filter();
            // This doctype condition stays on the request and is still present when the relation
            // query below reuses the same request.
            _exp &= Exp.Eq(AppDoctype.Property.Doctypeid.ToString(), docTypeId);
            request.Filter(_exp);
            var appDoctypeInfo = await GetAppdoctypeByInstalledAppIdAsync(request, installedAppId);
            if (appDoctypeInfo.Result != null && appDoctypeInfo.Result.Count > 0)
            {
                // The list can hold links for other doctypes, so the matching one is picked in
                // memory.
                AppDoctype appDoctypeIdInfo = appDoctypeInfo.Result.Find(x => x.DocTypeId == docTypeId);
                if (appDoctypeIdInfo != null)
                {
                    Exp filter = request.Filter();
                    filter &= Exp.Eq(AppDoctypeRelation.Property.AppDocTypeId.ToString(), appDoctypeIdInfo.AppDocTypeId);
                    request.Filter(filter);
                    result = await GetListAsync<AppDoctypeRelation>(request);
                }
            }

            return result;
        }
        #endregion

        #region GetAppDoctype

        /// <summary>
        /// The attribute exposes this lookup under the listed API and method names, with
        /// appdoctypeid as its single named parameter.
        /// </summary>
        [SelectMethod(
           ApiName = "Get App doctype By AppDoctypeId",
           AppName = "platform",
           ParamName1 = "appdoctypeid",
           Description = "get app doctype ",
           UniqueName = "ellano_platform_forms_GetAppdoctypeById",
           MethodName = "getappdoctype",
           ModuleName = "doctypes",
           PackageName = "ellano")]
        public async Task<SelectResponse<AppDoctype>> GetAppdoctypeAsync(SelectRequest request, long appdoctypeid)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(AppDoctype.Property.AppDocTypeId.ToString(), appdoctypeid);
            request.Filter(filter);
            return await GetSingleAsync<AppDoctype>(request);
        }


        /// <summary>
        /// Same lookup as GetAppdoctypeByInstalledAppIdAndDoctypeIdAsync, built as two chained ANDs
        /// instead of one And call. Unlike GetDoctypesbyInstalledAppidAsync, zero ids are not
        /// skipped.
        /// </summary>
        public async Task<SelectResponse<AppDoctype>> GetAppdoctypeAsync(SelectRequest request, long doctypeid, long InstalledAppId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(AppDoctype.Property.Doctypeid.ToString(), doctypeid);
            filter &= Exp.Eq(AppDoctype.Property.InstalledAppId.ToString(), InstalledAppId);
            request.Filter(filter);
            return await GetSingleAsync<AppDoctype>(request);
        }


        [SelectMethod(
          ApiName = "Get App doctype By InstalledAppId",
          AppName = "platform",
          ParamName1 = "installedappid",
          Description = "get all app doctype ",
          UniqueName = "ellano_platform_forms_GetAppdoctypeByInstalledAppId",
          MethodName = "getappdoctypebyinstalledappid",
          ModuleName = "doctypes",
          PackageName = "ellano")]
        public async Task<SelectResponse<List<AppDoctype>>> GetAppdoctypeByInstalledAppIdAsync(SelectRequest request, long InstalledAppId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(AppDoctype.Property.InstalledAppId.ToString(), InstalledAppId);
            request.Filter(filter);
            var result = await GetListAsync<AppDoctype>(request);
            if (result.Result != null)
            {
                foreach (var dr in result.Result)
                {
                    // The same request object is passed on, so each relation query starts from the
                    // filter built above.
                    var appDocTyepRelation = await GetAppDoctypeRelationbyAppDoctypeIdAsync(request, dr.AppDocTypeId);
                    if (appDocTyepRelation.Result != null && appDocTyepRelation.Result.Count > 0)
                    {
                        dr.AppDoctypeRelation = appDocTyepRelation.Result;
                    }
                }

            }
            return result;
        }

        public async Task<SelectResponse<AppDoctype>> GetAppdoctypeByInstalledAppIdAndDoctypeIdAsync(SelectRequest request, long DoctypeId, long InstalledAppId)
        {
            Exp filter = request.Filter();
            filter &= Exp.And(Exp.Eq(AppDoctype.Property.InstalledAppId.ToString(), InstalledAppId),
                Exp.Eq(AppDoctype.Property.Doctypeid.ToString(), DoctypeId));
            request.Filter(filter);
            return await GetSingleAsync<AppDoctype>(request);
        }




        #endregion



        /// <summary>
        /// Produces option pairs for an autocomplete box: text is DocTypeName, value is DocTypeId
        /// as a string.
        /// </summary>
        [SelectMethod(
          ApiName = "get all APP Doctypes AutoComplete",
          AppName = "platform",
          Description = "get all AppDoctypeAutoComplete",
          UniqueName = "ellano_platform_forms_appdoctypesAutoComplete",
          MethodName = "appdoctypesautocomplete",
          ModuleName = "doctypes",
          PackageName = "ellano",
          ParamName1 = "installedappid",
          ParamName2 = "term",
          ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> AppDoctypesAutoCompleteAsync(SelectRequest request, long InstalledAppId, string term, string authtoken)
        {
            // A client can send the literal text "undefined" when no term exists; it is treated
            // like an empty term, so no name filter is added.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = request.Filter();
                // Like narrows the links by doctype name before the list lookup adds its
                // installed-app condition.
                exp &= Exp.Like(AppDoctype.Property.DocTypeName.ToString(), term);

                request.Filter(exp);
            }

            var data = await GetAppdoctypeByInstalledAppIdAsync(request, InstalledAppId);
            List<Option> options = new List<Option>();
            // For example, links for doctypes 4 and 9 yield two options, "4" and "9", with
            // TotalRecords 2.
            if (data.Result.Count() > 0)
                options = data.Result.Select(obj => new Option(obj.DocTypeName, obj.DocTypeId.ToString())).ToList();
            else
            {
                // An empty match still returns one placeholder option, so TotalRecords is 1 rather
                // than 0.
                options.Add(new Option("No Data found", "", ""));
            }
            return new SelectResponse<List<Option>>() { Result = options, TotalRecords = options.Count };
        }


        [ActionMethod(
    ApiName = "Save AppDefaultDoctype",
    AppName = "platform",
    Description = "Save AppDefaultDoctype",
    UniqueName = "ellano_platform_forms_saveappdefaultdoctype",
    MethodName = "saveappdefaultdoctype",
    ModuleName = "doctypes",
    PackageName = "ellano",
    ParamName1 = "isdefault",
    ParamName2 = "doctypeid",
    ParamName3 = "installedappid")]
        public async Task<ActionResponse> SaveAppDefaultDoctypesAsync(ActionRequest request, bool isdefault, long doctypeid, long installedappid)
        {
            ActionResponse<AppDoctypeEntity> data = new ActionResponse<AppDoctypeEntity>();
            var srequest = Data.SelectRequest.FromRequest(request);
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                srequest.Transaction = request.Transaction;
                AppDoctypeEntity entity;
                var appdoctypes = await GetAppdoctypeByInstalledAppIdAsync(srequest, installedappid);
                // Each link is loaded as an entity and saved separately, so every link is written,
                // not only the one whose flag changes.
                foreach (var appdoctype in appdoctypes.Result)
                {
                    if (appdoctype.DocTypeId == doctypeid)
                    {
                        entity = await _repository.GetAsync<AppDoctypeEntity>(srequest, appdoctype.AppDocTypeId);
                        entity.IsDefault = isdefault;
                        data = await _repository.SaveAsync<AppDoctypeEntity>(request, entity);
                    }
                    else
                    {
                        entity = await _repository.GetAsync<AppDoctypeEntity>(srequest, appdoctype.AppDocTypeId);
                        entity.IsDefault = false;
                        data = await _repository.SaveAsync<AppDoctypeEntity>(request, entity);

                    }
                }
                // data holds only the response of the last save in the loop, so success is judged
                // on that one write.
                if (data.Status == Data.ResponseStatus.Success)
                {
                    // StartedLocal is true only when this call opened the transaction. When an
                    // outer caller owns it, committing or rolling back is left to that caller.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse(" Default DocType Added successfully");
                }
                else
                {
                    if (requestTrans.StartedLocal)

                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "Default DocType Adding Failed");

                }
            }

        }

        [ActionMethod(
       ApiName = "Update AppDoctype",
       AppName = "platform",
       Description = "Update AppDoctype",
       UniqueName = "ellano_platform_forms_updateappdoctype",
       MethodName = "updateappdoctype",
       ModuleName = "doctypes",
       PackageName = "ellano")]
        public async Task<ActionResponse> UpdateAppDoctypeAsync(ActionRequest request, Apps.Requests.AppDoctype obj)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var sRequest = Data.SelectRequest.FromRequest(request);
                var appDoctype = await _repository.GetAsync<AppDoctypeEntity>(sRequest, obj.Appdoctypeid);

                // A missing link returns an error without touching the transaction.
                if (appDoctype != null)
                {
                    appDoctype.ViewName = obj.ViewName;
                    appDoctype.RefColumn = obj.RefColumn;

                    await _repository.SaveAsync<AppDoctypeEntity>(request, appDoctype);
                    var appDoctypeInfo = await GetAppdoctypeAsync(sRequest, appDoctype.Appdoctypeid);
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse.CreateSuccessResponse("AppDoctype Updated Successfully", appDoctypeInfo.Result);
                }
                else
                    return ActionResponse.CreateErrorResponse("417", "AppDoctype Info Doesn't exist");

            }
        }



        [SelectMethod(
            ApiName = "Get App defaultdoctype",
            AppName = "platform",
            ParamName1 = "installedappid",
            Description = "get Appdefaultdoctype ",
            UniqueName = "ellano_platform_forms_getappdefaultdoctype",
            MethodName = "getappdefaultdoctype",
            ModuleName = "doctypes",
            PackageName = "ellano")]
        public async Task<SelectResponse<AppDoctype>> GetAppdefaultdoctypeAsync(SelectRequest request, long InstalledAppId)
        {
            Exp filter = request.Filter();
            filter &= Exp.Eq(AppDoctype.Property.InstalledAppId.ToString(), InstalledAppId);
            filter &= Exp.Eq(AppDoctype.Property.IsDefault.ToString(), true);
            request.Filter(filter);
            return await GetSingleAsync<AppDoctype>(request);

        }


        #region SaveDocTypes
        
        /// <summary>
        /// Inserts or updates the link between obj.Doctypeid and obj.InstalledAppId. An existing
        /// link for that pair wins over any Appdoctypeid the caller sent, so repeated saves of the
        /// same pair update one row instead of adding another.
        /// </summary>
        public async Task<ActionResponse<AppDoctype>> SaveAppDoctypesAsync(ActionRequest request, Apps.Requests.AppDoctype obj)
        { 
            var srequest = Data.SelectRequest.FromRequest(request);
            AppDoctype appdoctypesresult;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                srequest.Transaction = request.Transaction;
                var appdoctypeinfo = await GetDoctypesbyInstalledAppidAsync(srequest, obj.Doctypeid, obj.InstalledAppId);
                if (appdoctypeinfo.Result != null)
                {
                    // This overwrites the caller's object, so the caller sees the resolved id
                    // afterwards.
                    obj.Appdoctypeid = appdoctypeinfo.Result.AppDocTypeId;
                }
                AppDoctypeEntity entity;
                // Zero means no link exists yet; the flag tells the repository to insert rather
                // than update.
                if (obj.Appdoctypeid == 0)
                {

                    entity = new AppDoctypeEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<AppDoctypeEntity>(srequest, obj.Appdoctypeid);
                }
                // Only these three fields are copied. Other columns keep their stored values on
                // update, or their defaults on insert.
                entity.InstalledAppId = obj.InstalledAppId;
                entity.Index = obj.Index;
                entity.Doctypeid = obj.Doctypeid;

                var _entity = await _repository.SaveAsync(request, entity);
                entity = _entity.Result;
                // The saved entity's __Id is used to re-read the link as an info object for the
                // response.
                var _appdoctypesresult = await GetAppdoctypeAsync(srequest, entity.__Id);
                appdoctypesresult = _appdoctypesresult.Result;
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<AppDoctype>.CreateSuccessResponse("DocProperty saved successfully", appdoctypesresult);
        }
        

        /// <summary>
        /// Saves a batch of relation rows. Before saving each one, it deletes the stored relations
        /// of the same app doctype that no incoming row matches. With an empty list nothing is read
        /// or written, and an empty relation object is returned as success.
        /// </summary>
        public async Task<ActionResponse<AppDoctypeRelation>> SaveAppDoctypeRelationsAsync(ActionRequest request, List<AppDocTypeRelation> obj)
        {
            AppDoctypeRelation appdoctypesresult = new AppDoctypeRelation();
            var srequest = Data.SelectRequest.FromRequest(request);

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                srequest.Transaction = request.Transaction;
                foreach (var relation in obj)
                {
                    var oldAppDoctypeRelations = await GetAppDoctypeRelationbyAppDoctypeIdAsync(srequest, relation.AppDocTypeId);
                    if (oldAppDoctypeRelations.Result != null && oldAppDoctypeRelations.Result.Count > 0)
                    {
                        // A stored row survives only if some incoming row in the whole batch has
                        // the same DocPropertyId, AppDocTypeId, ParentDocTypeId and
                        // ParentDocPropertyId. For example, stored rows for properties 1 and 2 and
                        // an incoming batch holding only property 1 delete the row for 2.
                        var diffAppDocTypes = oldAppDoctypeRelations.Result.AsEnumerable().Where(x => !obj.AsEnumerable().Any(
                            y => y.DocPropertyId == x.DocPropertyId &&
                            y.AppDocTypeId == x.AppDocTypeId &&
                            y.ParentDocTypeId == x.ParentDocTypeId && y.ParentDocPropertyId == x.ParentDocPropertyId));

                        // Deletes go through the action request, so they run in the transaction
                        // opened above.
                        foreach (var del in diffAppDocTypes)
                        {
                            await DeleteAppDoctypeRelationAsync(request, del.AppDoctypeRelationId);
                        }

                    }
                    AppDoctypeRelationsEntity entity;
                    // A zero relation id inserts a new row; __Id is reset so the repository
                    // assigns one.
                    if (relation.AppDocTypeRelationId == 0)
                    {

                        entity = new AppDoctypeRelationsEntity();
                        entity.__IsNewEntity = true;
                        entity.__Id = 0;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<AppDoctypeRelationsEntity>(srequest, relation.AppDocTypeRelationId);
                        entity.__IsNewEntity = false;
                    }
                    entity.AppDocTypeId = relation.AppDocTypeId;
                    entity.DocTypeId = relation.DocTypeId;
                    entity.DocPropertyId = relation.DocPropertyId;
                    entity.ParentDocPropertyId = relation.ParentDocPropertyId;
                    entity.ParentDocTypeId = relation.ParentDocTypeId;
                    entity.IndexNumber = relation.IndexNumber;
                    entity.PrimaryKeyColumn = relation.PrimaryKeyColumn;
                    entity.ParentRelationDoctTypeId = relation.ParentRelationDoctTypeId;

                    var _entity = await _repository.SaveAsync(request, entity);
                    entity = _entity.Result;
                    var _appdoctypesresult = await GetAppDoctypeRelationAsync(srequest, entity.__Id);
                    // Each pass overwrites this variable, so the response carries only the last
                    // relation in the batch.
                    appdoctypesresult = _appdoctypesresult.Result;
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<AppDoctypeRelation>.CreateSuccessResponse("App DocType Relations saved successfully", appdoctypesresult);
        }

        #endregion
        #endregion
    }
}
