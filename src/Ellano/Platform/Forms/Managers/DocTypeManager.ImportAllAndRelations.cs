/*
 * Imports doctype definitions and app doctype relations from exported data. ImportAllDoctypeAsync
 * reads an XML file into a list of Doctype records, looks up each record's installed app by its
 * unique id, and passes the record to ImportTableDateAsync. It collects error messages and keeps
 * going instead of stopping at the first failure. ImportAppDocTypeRelationsAsync turns exported
 * relations, which are keyed by unique ids, into local doctype and property ids. It deletes the
 * stored relations for each doctype in the installed app and saves the rebuilt list in one call at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using System.IO;
using System.Linq;

using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Core.Helpers.Files.Infos;

using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Forms.Managers;

internal partial class DocTypeManager : BaseManager_Ext, IDocTypeManager
{
    public async Task<ActionResponse> ImportAppDocTypeRelationsAsync(ActionRequest request, List<Ellano.Platform.Forms.Providers.AppDocTypeRelation> appDocTypeRelations, long InstalledAppId)
    {
        // Lookups use the derived SelectRequest, while deletes and the final save use the original
        // request.
        var srequest = SelectRequest.FromRequest(request);
        // A null or empty list skips all work, and the method still returns the success response.
        if (appDocTypeRelations != null && appDocTypeRelations.Count > 0)
        {
            List<Ellano.Platform.Apps.Requests.AppDocTypeRelation> appDoctypeRelationList = new List<Ellano.Platform.Apps.Requests.AppDocTypeRelation>();
            foreach (var appDocTypeRelation in appDocTypeRelations)
            {
                var doctypeInfo = await this.GetDocTypeAsync(srequest, appDocTypeRelation.DocTypeUniqueId);
                var parentDoctypeInfo = await this.GetDocTypeAsync(srequest, appDocTypeRelation.ParentDocTypeUniqueId);
                var parentRelationDoctypeInfo = await this.GetDocTypeAsync(srequest, appDocTypeRelation.ParentRelationDocTypeUniqueId);
                // If any of the three doctypes is not found locally, the relation is skipped
                // without adding an error.
                if (doctypeInfo.Result != null && parentDoctypeInfo.Result != null && parentRelationDoctypeInfo.Result!=null)
                {
                    // The app doctype is looked up for the parent relation doctype, not the child
                    // doctype, scoped to the given installed app.
                    var appDoctypeInfo= await this.GetAppdoctypeByInstalledAppIdAndDoctypeIdAsync(srequest, parentRelationDoctypeInfo.Result.DocTypeId, InstalledAppId);
                    var docPropertiesInfo = await this.GetDocPropertiesAsync(srequest, doctypeInfo.Result.DocTypeId);
                    var parentDocPropertiesInfo = await this.GetDocPropertiesAsync(srequest, parentDoctypeInfo.Result.DocTypeId);
                    if (docPropertiesInfo.Result != null && docPropertiesInfo.Result.Count > 0 && parentDocPropertiesInfo.Result != null && parentDocPropertiesInfo.Result.Count > 0 && appDoctypeInfo.Result !=null )
                    {
                        // Find returns the first property whose Uniqueid matches, or null, in
                        // which case the relation is skipped.
                        var _docPropertiesInfo = docPropertiesInfo.Result.Find(x => x.Uniqueid == appDocTypeRelation.DocPropertyUniqueId);
                        var _parentDocPropertiesInfo = parentDocPropertiesInfo.Result.Find(x => x.Uniqueid == appDocTypeRelation.ParentDocPropertyUniqueId);
                        if (_docPropertiesInfo != null && _parentDocPropertiesInfo!=null)
                        {
                            // Every stored relation for this doctype and installed app is deleted
                            // before the replacement is queued. New relations are only saved at
                            // the end, so two imported relations for the same doctype are both
                            // kept.
                            var _existingRelation = await this.GetAppDoctypeRelationAsync(srequest, doctypeInfo.Result.DocTypeId,InstalledAppId);
                            if (_existingRelation.Result!=null)
                            {
                                if (_existingRelation.Result.Count > 0)
                                {
                                    foreach (var _relation in _existingRelation.Result)
                                    {
                                        await this.DeleteAppDoctypeRelationAsync(request, _relation.AppDoctypeRelationId);
                                    }
                                }
                            }
                            var newAppDocTypeRelation = new Ellano.Platform.Apps.Requests.AppDocTypeRelation
                            {
                                DocTypeId = doctypeInfo.Result.DocTypeId,
                                DocPropertyId = _docPropertiesInfo.DocPropertyId,
                                ParentDocTypeId = parentDoctypeInfo.Result.DocTypeId,
                                ParentDocPropertyId = _parentDocPropertiesInfo.DocPropertyId,
                                ParentRelationDoctTypeId = parentRelationDoctypeInfo.Result.DocTypeId,
                                PrimaryKeyColumn = parentDoctypeInfo.Result.PrimaryKeyColumn,
                                IndexNumber = appDocTypeRelation.IndexNumber,
                                AppDocTypeId=appDoctypeInfo.Result.AppDocTypeId
                            };
                            appDoctypeRelationList.Add(newAppDocTypeRelation);
                        }
                    }
                }
            }
            // The save runs even when every relation was skipped and the list is empty.
            var result = await this.SaveAppDoctypeRelationsAsync(request, appDoctypeRelationList);
            if (result.Status == ResponseStatus.Error)
            {
                // Only an Error status counts as failure; any other status falls through to the
                // success response.
                return Data.ActionResponse.CreateErrorResponse("Failed to create AppDoctype Relations", result.Message);
            }
        }
        return ActionResponse.CreateSuccessResponse("AppDoctype Relations Successfully Created", null);
    }

    [ActionMethod(ApiName = "Import all doctype", AppName = "platform", Description = "To Create all doctype using Export Data", UniqueName = "ellano_forms_alldoctype", MethodName = "importalldoctype", ModuleName = "doctypes", PackageName = "ellano", EnableLog = true)]
    public async Task<ActionResponse> ImportAllDoctypeAsync(ActionRequest request, global::Ellano.Core.Helpers.Files.Infos.File FilePath)
    {
        var srequest = SelectRequest.FromRequest(request);
        // The file helper and app manager are resolved from the dependency container on each call.
        var _helper = DependencyConfig.Resolve<IFileHelper>();
        var _appManager = DependencyConfig.Resolve<IAppManager>();
        List<Doctype> objList = new List<Doctype>();
        // The serializer is built for List<Doctype>, so the file's root must be a serialized list
        // of Doctype elements.
        XmlSerializer serializer = new XmlSerializer(objList.GetType());
        using (StreamReader sr = await _helper.GetStreamReaderAsync(FilePath.FullName))
        {

            // A zero-length stream returns error code "1" without attempting to deserialize.
            if (sr.BaseStream.Length > 0)
                objList = (List<Doctype>)serializer.Deserialize(sr);
            else
                return ActionResponse.CreateErrorResponse("1", "Please try again");
        }
        List<string> errors = new List<string>();
        foreach (Doctype doctype in objList)
        {
            var installedAppInfo = await _appManager.GetInstalledAppAsync(srequest, doctype.InstalledAppUniqueId);
            // A missing installed app and an id of 0 both give 0, and the doctype is still
            // imported with that id.
            long installedAppId = installedAppInfo.Result == null || installedAppInfo.Result.InstalledAppId == 0 ? 0 : installedAppInfo.Result.InstalledAppId;
            // A failed import records its message, and the loop moves on to the next doctype.
            var result = await this.ImportTableDateAsync(request, installedAppId, false, doctype);
            if (result.Status == ResponseStatus.Error)
            {
                errors.Add(result.Message);
            }
        }
        if (errors.Count > 0)
        {
            // All failure messages are joined with commas into one error response with code "2".
            // For example, two failures give "msgA,msgB".
            string combinedString = string.Join(",", errors.ToArray());
            return ActionResponse.CreateErrorResponse("2", combinedString);
        }

        return ActionResponse.CreateSuccessResponse("200", "Doc Types Imported");
    }


}
