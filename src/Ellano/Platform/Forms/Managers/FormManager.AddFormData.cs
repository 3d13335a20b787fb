/*
 * Creates a form record with its properties inside one transaction and then reads the saved form
 * back, and separately saves the file data sent for a file control field. AddFormDataAsync adds
 * the form, then its properties, then commits, rolling back if any of these steps fails.
 * controlPropertySave reads the field's property settings to learn whether it accepts multiple
 * files. It then reshapes the JSON file list before handing it to fileManager. A portability
 * provider payload is replaced by a document reference plus one file version, and other payloads
 * are stamped with the app and reference ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Form = Ellano.Platform.Forms.Infos.Form;


namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {

        /// <summary>
        /// The entity stays null when the transaction fails to open, which sends the method down
        /// the error path below without any insert being tried.
        /// </summary>
        public async Task<ActionResponse<Form>> AddFormDataAsync(ActionRequest request, Requests.Form obj)
        {
            ActionResponse actionResponse;
            RequestTransaction requestTransaction;
            FormEntity entity = null;
            using (requestTransaction = new RequestTransaction(request.Transaction))
            {
                actionResponse = await this.DataService.OpenTransactionAsync(requestTransaction);
                if (actionResponse.Success)
                {
                    entity = new FormEntity(requestTransaction);
                    entity.Name = obj.Name;
                    entity.InstalledAppId = obj.InstalledAppId;
                    entity.TableName = obj.TableName;
                    entity.TableAlias = obj.TableAlias;
                    entity.IsSystemDefault = obj.IsSystemDefault;
                    entity.IsMetaData = obj.IsMetaData;
                    actionResponse = await base.AddEntityAsync(requestTransaction, entity);
                    // Properties need entity.Id, which exists only after the add succeeds, so they
                    // are added second; a null or empty property list is skipped.
                    if (actionResponse.Success && obj.FormProperty != null && obj.FormProperty.Count > 0)
                    {
                        actionResponse = await this.AddFormPropertyAsync(requestTransaction, entity.Id, obj.FormProperty);
                    }
                    if (actionResponse.Success)
                    {
                        actionResponse = await this.DataService.CommitTransactionAsync(requestTransaction);
                    }
                    // One rollback covers a failed add, a failed property save or a failed commit.
                    if (!actionResponse.Success)
                    {
                        await this.DataService.RollbackTransactionAsync(requestTransaction);
                    }
                }
            }
            if (entity == null || !actionResponse.Success)
                return ActionResponse<Form>.CreateErrorResponse(actionResponse.Code, actionResponse.Message);
            return await GetFormAsync(request, requestTransaction, entity.Id);
        }

        /// <summary>
        /// Controls the propery save.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="controlProp">The control prop.</param>
        /// <param name="controlData">The control data.</param>
        /// <param name="installedAppId">The installed application unique identifier.</param>
        /// <param name="refid">The refid.</param>
        /// <returns></returns>
        public async Task<long> controlPropertySave(ActionRequest request, dynamic controlProp, string controlData, long installedAppId, long refid)
        {
            try
            {
                // An empty string, "[{}]" and "0" all mean no file, so the method returns 0
                // without any lookup.
                if (!string.IsNullOrEmpty(controlData) && controlData != "[{}]" && controlData != "0")
                {
                    long _fileId = 0;
                    bool isMulti = false;

                    SelectRequest selectRequest = new SelectRequest(request.Transaction)
                    {
                        Identity = request.Identity,
                    };
                    SelectResponse<List<PropertySetting>> propertySettings = await GetPropertySettingsAsync(selectRequest, controlProp.FormPropertyId);

                    // Any setting named IsMultiple with the exact text "true" turns on multi-file
                    // mode; other casing such as "True" does not.
                    foreach (var option in propertySettings.Result)
                    {
                        if (option != null && option.PropertyName == "IsMultiple" && option.Value == "true")
                        {
                            isMulti = true;
                        }
                    }

                    string fileData = Convert.ChangeType(controlData, typeof(object)).ToString();
                    var files = JsonHelper.DeserializeJson<List<Files.Requests.File>>(fileData);
                    var portabilityObj = files.FirstOrDefault();
                    // An empty list skips both branches and is still passed to the save call.
                    if (portabilityObj != null)
                    {
                        // In this branch the list is rebuilt as two entries: a placeholder
                        // carrying the existing document id, then the first incoming file; any
                        // further incoming files are dropped.
                        if (portabilityObj.IsPortabilityProvider)
                        {
                            long _fileToReplaceId = 0;
                            long _fileVersionId = 0;
                            long refDocId = portabilityObj.Pk_Id;
                            // A Pk_Id of 0 skips the lookup, so both the document id and the
                            // version id stay 0.
                            if (refDocId != 0)
                            {
                                SelectResponse<Document> selectResponse = await fileManager.GetDocumentByRefIdAsync(selectRequest, refDocId);

                                if (selectResponse.Result != null)
                                {
                                    _fileToReplaceId = selectResponse.Result.DocumentId;
                                    // The version id comes from the first document file flagged
                                    // IsLatest.
                                    DocumentFile documentFile = selectResponse.Result.DocumentFiles.Find(x => x.IsLatest == true);
                                    if (documentFile != null)
                                    {
                                        _fileVersionId = documentFile.DocumentFileId;
                                    }
                                }
                            }
                            var fileList = new List<Files.Requests.File>();
                            Files.Requests.File filetoReplace = new Files.Requests.File()
                            {
                                FileId = _fileToReplaceId
                            };
                            fileList.Add(filetoReplace);
                            // File data is loaded only when a path is given; otherwise the
                            // incoming FileData is kept.
                            if (!string.IsNullOrEmpty(portabilityObj.FilePath))
                            {
                                portabilityObj.FileData = await GetFileDataAsync(portabilityObj.FilePath);
                            }
                            portabilityObj.RefInstalledAppId = installedAppId;
                            // Dots are removed from the type, so ".pdf" becomes "pdf".
                            portabilityObj.FileType = portabilityObj.FileType.Replace(".", string.Empty);
                            portabilityObj.ByteData = null;
                            // The version id is set as this file's FileId, so the save refers to
                            // that document version.
                            portabilityObj.FileId = _fileVersionId;
                            fileList.Add(portabilityObj);
                            files = fileList;
                        }
                        else
                        {
                            // Every file gets the app id, the reference id and data read from its
                            // path, even when that path is empty.
                            files.ForEach(x => x.RefInstalledAppId = installedAppId);

                            foreach (var file in files)
                            {
                                file.FileData = await GetFileDataAsync(file.FilePath);
                                file.RefId = refid;

                            }
                        }
                    }

                    // The value returned by the file save becomes this method's result.
                    return await fileManager.SaveFileControlDataAsync(request, files, isMulti, controlProp.LabelName, controlProp.FormPropertyId);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}
