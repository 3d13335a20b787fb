/*
 * Links doc types to installed apps and exports doc types as XML. Saving a list for an app first
 * deletes the stored app doc type records whose doc type is not in the incoming list. It then
 * passes each entry to the single-save method. That method may re-save the doc type with a parent,
 * then saves the app doc type record, then either saves the supplied relations or removes the
 * stored ones. Save and delete methods share the ActionRequest transaction and commit or roll back
 * only when StartedLocal is set, so a call made inside another's transaction leaves the commit to
 * the outer caller. Export methods serialize a List<Doctype>, strip the utf-16 encoding attribute
 * and return the document's InnerXml.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Core;
using System.Xml.Serialization;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms;
using Ellano.Platform.Objects;


using System.Data.Common;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Managers;
using System.Xml;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class DocTypeManager : BaseManager_Ext, IDocTypeManager
    {
        #region App Doc Types

        #region Save AppDocType Async

        public async Task<ActionResponse> SaveAppDocTypeSingleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.AppDoctype obj)
        {
            // Built from the incoming request and used only for the reads below, while the writes
            // go through request itself.
            SelectRequest srequest = SelectRequest.FromRequest(request);

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var _installedAppId = obj.InstalledAppId;
                var AppDocTypeObj = new Ellano.Platform.Apps.Requests.AppDoctype();

                #region To save the secondly added doctype in the app

                // A ParentDocTypeId of zero means the entry has no parent, so the doc type itself
                // is not re-saved and only the app link is written.
                if (obj.ParentDocTypeId != 0)
                {
                    var _info = await GetDocTypeAsync(srequest, obj.Doctypeid);

                    // When the doc type cannot be found, the parent step is skipped without error
                    // and the app doc type is still saved.
                    if (_info.Result != null)
                    {
                        var _docInfo = _info.Result;

                        // Only DocTypeId and ParentDocTypeId come from the incoming entry; every
                        // other field is copied from the stored doc type, and UniqueId is filled
                        // from DocTypeName.
                        var _doctypeReq = new Ellano.Platform.Forms.Requests.DocType()
                        {
                            DocTypeId = obj.Doctypeid,
                            ParentDocTypeId = obj.ParentDocTypeId,
                            DocTypeName = _docInfo.DocTypeName,
                            UniqueId = _docInfo.DocTypeName,
                            DocTypeTableName = _docInfo.DocTypeTableName,
                            IsCustom = _docInfo.IsCustom,
                            IsIdentity = _docInfo.IsIdentity,
                            IsExcludeFromAudit = _docInfo.IsExcludeFromAudit,
                            PrimaryKeyColumn = _docInfo.PrimaryKeyColumn,
                            PackageName = _docInfo.PackageName,
                            DocTypeViewName = _docInfo.DocTypeViewName,
                            DataListId = _docInfo.DataListId,
                            DbType = _docInfo.DbType
                        };

                        // A Failure status rolls back here and is reported.
                        var validatedInfoStatus = await SaveDocTypeAsync(request, _doctypeReq);
                        if (validatedInfoStatus.Status == ResponseStatus.Failure)
                        {
                            // The rollback happens only if this call opened the transaction;
                            // otherwise the outer caller sees the 417 response and decides.
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse.CreateErrorResponse("417", "Save DocType failed");
                        }
                    }
                }

                #endregion

                // Only the app id, doc type id and Index are carried over; relations are handled
                // separately after the record exists.
                AppDocTypeObj.InstalledAppId = obj.InstalledAppId;
                AppDocTypeObj.Doctypeid = obj.Doctypeid;
                AppDocTypeObj.Index = obj.Index;

                // The returned Result supplies the AppDocTypeId used to look up existing relations
                // further down.
                var Appdoctyperesult = await SaveAppDoctypesAsync(request, AppDocTypeObj);
                if (Appdoctyperesult.Status == ResponseStatus.Failure)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "Save AppDoctype failed");
                }

                if (Appdoctyperesult.Status != ResponseStatus.Failure)
                {
                    // A non-empty relation list is saved as given, while a null or empty list
                    // means every stored relation of this app doc type is deleted one by one.
                    if (obj.AppDocTypeRelation != null && obj.AppDocTypeRelation.Count > 0)
                    {
                        await SaveAppDoctypeRelationsAsync(request, obj.AppDocTypeRelation);
                    }
                    else
                    {
                        // Looks up relations by the id produced by the save above, so it works for
                        // both new and existing app doc type records.
                        var appDocTypeRelations = await GetAppDoctypeRelationbyAppDoctypeIdAsync(srequest, Appdoctyperesult.Result.AppDocTypeId);
                        if (appDocTypeRelations.Result != null && appDocTypeRelations.Result.Count > 0)
                        {
                            foreach (AppDoctypeRelation _relation in appDocTypeRelations.Result)
                            {
                                await DeleteAppDoctypeRelationAsync(request, _relation.AppDoctypeRelationId);
                            }
                        }
                    }
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }
            // The response is the same fixed success message once the steps above have not failed.
            return ActionResponse.CreateSuccessResponse("Save AppDoctypeList Successfully", null);
        }

        /// <summary>
        /// Syncs an installed app's doc types to the given list. For example, if the stored doc
        /// types are 10, 20 and 30 and the list holds 20 and 40, the records for 10 and 30 are
        /// deleted and then 20 and 40 are saved.
        /// </summary>
        [ActionMethod(ApiName = "Save App Doctype List", AppName = "platform", MethodName = "saveappdoctypelist", ModuleName = "doctypes", PackageName = "ellano", Description = "App Doctype list", UniqueName = "ellano_navigation_AppDoctypeList_save")]
        public async Task<ActionResponse> SaveAppDocTypeListAsync(ActionRequest request, List<Ellano.Platform.Apps.Requests.AppDoctype> obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                //set the transaction in select request
                srequest.Transaction = request.Transaction;

                #region To remove deleted app doctypes and save the list

                // An empty list changes nothing and still returns success; the installed app id is
                // taken from the first entry only.
                var firstObj = obj.FirstOrDefault();
                if (firstObj != null)
                {
                    var _installedAppId = firstObj.InstalledAppId;

                    var oldAppDocTypesInfo = await GetAppdoctypeByInstalledAppIdAsync(srequest, _installedAppId);
                    // A HashSet keeps the membership test constant-time for each stored app doc
                    // type.
                    var appDocTypeIds = new HashSet<long>(obj.Select(s => s.Doctypeid));
                    var diffAppDocTypes = oldAppDocTypesInfo.Result.Where(a => !appDocTypeIds.Contains(a.DocTypeId)).ToList();

                    foreach (var del in diffAppDocTypes)
                    {
                        // Deletions run before the saves, inside the same transaction.
                        await DeleteAppDocTypeAsync(request, del.AppDocTypeId);
                    }

                    foreach (Ellano.Platform.Apps.Requests.AppDoctype e in obj)
                    {
                        await SaveAppDocTypeSingleAsync(request, e);
                    }
                }

                #endregion

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }
            return ActionResponse.CreateSuccessResponse("Save AppDoctypeList Successfully", null);
        }

        /// <summary>
        /// An id of zero is treated as no relation, and nothing is deleted.
        /// </summary>
        public async Task DeleteAppDoctypeRelationAsync(ActionRequest request, long AppDoctypeRelationId)
        {
            if (AppDoctypeRelationId != 0)
            {
                await _repository.DeleteAsync<AppDoctypeRelationsEntity>(request, AppDoctypeRelationId);
            }
        }
        #endregion

        #region Delete AppDocType Async

        /// <summary>
        /// Finds the app doc type record by doc type and installed app and deletes it. If no record
        /// matches, nothing is deleted and success is still returned.
        /// </summary>
        public async Task<ActionResponse<AppDoctype>> DeleteAppDoctypeAsync(ActionRequest request, long Doctypeid, long InstalledAppId)
        {
            try
            {
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    // The select request carries the current transaction so the lookup sees
                    // uncommitted changes made earlier in it.
                    var srequest = new SelectRequest(request.Transaction)
                    {
                        Identity = request.Identity
                    };
                    var info = await GetDoctypesbyInstalledAppidAsync(srequest, Doctypeid, InstalledAppId);
                    if (info.Result != null)
                    {
                        await _repository.DeleteAsync<AppDoctypeEntity>(request, info.Result.AppDocTypeId);
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    }
                }
                return ActionResponse<AppDoctype>.CreateSuccessResponse("success", null);
            }
            catch (Exception ex)
            {
                // Any exception triggers a rollback regardless of StartedLocal, followed by a 417
                // error response.
                await request.RollbackTransactionAsync();
                return ActionResponse<AppDoctype>.CreateErrorResponse("417", "failed in deleting sectionproperty");
            }
        }

        /// <summary>
        /// An id of zero skips the delete, and the same success message is still returned.
        /// </summary>
        public async Task<ActionResponse> DeleteAppDocTypeAsync(ActionRequest request, long appDocTypeId)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                if (appDocTypeId != 0)
                {
                    await _repository.DeleteAsync<AppDoctypeEntity>(request, appDocTypeId);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                }
            }
            return ActionResponse.CreateSuccessResponse("AppDocType Deleted Successfully");
        }
        #endregion

        #region Export DocType Async
        /// <summary>
        /// Exports one doc type as an XML list with a single element, so the output has the same
        /// root shape as the export-all result.
        /// </summary>
        [SelectMethod(ApiName = "export doctype", AppName = "platform", MethodName = "exportdoctype", ModuleName = "doctypes", PackageName = "ellano", UniqueName = "ellano_platform_doctypes_exportdoctype", Description = "To export doctype data", ParamName1 = "doctypeid", ParamName2 = "installedappid", ParamName3 = "isappdoctype")]
        public async Task<SelectResponse> ExportDoctypeAsync(SelectRequest srequest, long DocTypeId, long InstalledAppId, bool isAppDocType)
        {
            string xmlData = "";
            List<Doctype> exportList = new List<Doctype>();

            using (StringWriter stringWriter = new StringWriter())
            {
                var doctypeexportdata = await GetDoctypeExportDataAsync(srequest, DocTypeId, InstalledAppId, isAppDocType);
                // A missing export result returns a 471 error before any XML is produced.
                if (doctypeexportdata.Result == null)
                    return SelectResponse.CreateErrorResponse("471", "DocType export data does not exist");
                if (doctypeexportdata.Result != null)
                {
                    exportList.Add(doctypeexportdata.Result);
                    XmlSerializer serializer = new XmlSerializer(typeof(List<Doctype>));
                    serializer.Serialize(stringWriter, exportList);
                    
                    xmlData = stringWriter.ToString();
                }
            }
            //To format the file so that while downloading the default encoding format in the tag is not added
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            // Create a new XmlDocument
            XmlDocument xml = new XmlDocument();
            // StringWriter reports UTF-16 as its encoding, which is why the serializer writes that
            // attribute in the declaration. Reloading the XML with LoadXml and reading InnerXml
            // returns the markup without the serializer's indentation.
            xml.LoadXml(xmlData);

            // Convert the XML to a string
            SelectResponse f = new SelectResponse() { Result = xml.InnerXml };
            return f;
        }

        [SelectMethod(ApiName = "export all doctype", AppName = "platform", MethodName = "exportalldoctype", ModuleName = "doctypes", PackageName = "ellano", UniqueName = "ellano_platform_doctypes_exportalldoctype", Description = "To export all doctype data", ParamName1 = "installedappid", ParamName2 = "isappdoctype")]
        public async Task<SelectResponse> ExportAllDoctypeAsync(SelectRequest srequest, long InstalledAppId, bool isAppDocType)
        {
            // A zero installed app id is rejected with a 471 error before any lookup.
            if(InstalledAppId != 0)
            {
                var appDocTypeInfo = await GetAppdoctypeByInstalledAppIdAsync(srequest, InstalledAppId);
                if(appDocTypeInfo != null)
                {
                    if (appDocTypeInfo.Result != null && appDocTypeInfo.Result.Count > 0)
                    {
                        List<Doctype> exportList = new List<Doctype>();
                        foreach (AppDoctype appDocType in appDocTypeInfo.Result)
                        {
                            var result = await GetDoctypeExportDataAsync(srequest, appDocType.DocTypeId, InstalledAppId, isAppDocType);
                            // The first failing doc type aborts the whole export and passes its
                            // message through.
                            if(result.Status == ResponseStatus.Failure)
                            {
                                return SelectResponse.CreateErrorResponse("471", result.Message);
                            }
                            // Doc types whose export data is null are skipped rather than treated
                            // as errors.
                            if (result != null && result.Result != null)
                            {
                                exportList.Add(result.Result);
                            }
                        }
                        // If every doc type was skipped, the result is the same error as a missing
                        // single export.
                        if (exportList.Count == 0)
                            return SelectResponse.CreateErrorResponse("471", "DocType export data does not exist");
                        string xmlData = "";
                        using (StringWriter stringWriter = new StringWriter())
                        {
                            if (exportList != null && exportList.Count > 0)
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(List<Doctype>));
                                serializer.Serialize(stringWriter, exportList);
                                xmlData = stringWriter.ToString();
                            }
                        }
                        //To format the file so that while downloading the default encoding format in the tag is not added
                        xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");

                        // Create a new XmlDocument
                        XmlDocument xml = new XmlDocument();
                        xml.LoadXml(xmlData);

                        // Convert the XML to a string
                        return new SelectResponse() { Result = xml.InnerXml };
                    }
                }
                // Reached when the lookup response is null or lists no app doc types.
                return SelectResponse.CreateErrorResponse("471", "AppDocType Does not exist");
            }
            return SelectResponse.CreateErrorResponse("471", "InstalledAppId Cannot be zero");
        }

        /// <summary>
        /// Gathers export data for every doc type linked to OldInstalledAppId, while passing
        /// InstalledAppId to the export lookup. For example, Old=5 and new=0 means both lookups use
        /// 5.
        /// </summary>
        public async Task<SelectResponse<List<Doctype>>> ExportTableDataAsync(SelectRequest request, long OldInstalledAppId, long InstalledAppId, bool IsDuplicate, bool isAppDoctype = false)
        {
            InstalledAppId = InstalledAppId == 0 ? OldInstalledAppId : InstalledAppId;

            var appdoctypeinfo = await GetAppdoctypeByInstalledAppIdAsync(request, OldInstalledAppId);

            List<Doctype> listdoctypeRequest = new List<Doctype>();
            foreach (var doctypes in appdoctypeinfo.Result)
            {
                var doctyperesult = await GetDoctypeExportDataAsync(request, doctypes.DocTypeId, InstalledAppId, isAppDoctype);
                // Entries with a null result are dropped silently, so the returned list may be
                // shorter than the app's doc types or even empty, and no error status is set.
                if (doctyperesult.Result != null)
                    listdoctypeRequest.Add(doctyperesult.Result);
            }

            var listdoctype = new SelectResponse<List<Doctype>>();
            listdoctype.Result = listdoctypeRequest;
            return listdoctype;
        }
        #endregion
        #endregion
    }
}
