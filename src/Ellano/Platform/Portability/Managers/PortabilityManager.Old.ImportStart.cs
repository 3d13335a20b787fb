/*
 * Starts an import for one portability job and returns a short status text. It first loads the
 * properties, import columns and subforms of every form connected to the import's form into the
 * instance dictionaries shared across this partial class. If an image archive is supplied, it
 * checks the licence, unpacks the archive into a folder named after the portability id and
 * publishes a progress notification through the memcache manager. It then records the portability
 * entity, builds the import master with its storage config and calls StartImport. Only a
 * successful StartImport returns early; every other path marks the job with status 4 and the
 * collected error text, and clears the progress record if one was published.
 */
namespace Ellano.Platform.Portability.Managers;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Linq;
using Entities;
using DataSources.Managers;
using Infos;
using Managers;
using Requests;
using Ellano.Core;
using Ellano.Data.Sql;
using Ellano.Platform;
using Ellano.Platform.Data;
using Forms.Managers;
using Forms.Infos;
using Ellano.Core.Helpers.FileHelper;
using FileInfo = Ellano.Core.Helpers.FileHelper.Object.FileInfo;
using File = System.IO.File;
using Schedule.Managers;
using Ellano.Data;
using Ellano.Helpers.ExcelHelper;
using Ellano.Platform.DataSources.Common;
using System.Security.Cryptography.X509Certificates;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Memcaches.Managers;
using Ellano.Platform.Notifications.Managers;
using Ellano.Platform.Setting.Managers;

internal partial class PortabilityManager: BaseManager_Ext, IPortabilityManager
{
    /// <summary>
    /// Returns a status text rather than throwing for expected failures. The user-facing reason
    /// goes to UpdateImportStatus, not to the return value.
    /// </summary>
    public async Task<string> ImportStart(ActionRequest request, long PortabilityId, DataTable? dt, Import ImportInfo, string DateFormat, FileInfo? ImageFilePath)
    {
        // Status text returned to the caller. Later steps overwrite it, and the no-licence path
        // appends to it.
        var _str = "";
        var _isOk = true;
        // User-facing error passed to UpdateImportStatus with status 4; it stays empty on paths
        // that fail without a specific reason.
        var _importErrorString = "";
        // Set only after a progress record is published, so the cleanup at the end removes a cache
        // entry only when one was created.
        var _notification = false;
        var _isDataImager = false;
        var _isAttachFile = false;
        var _isStartImportSuccess = false;
        // Passed empty to StartImport; nothing in this method adds to it.
        var _changedStringifiedData = new Dictionary<string, object>();
        var _zipEntryList = new List<System.IO.Compression.ZipArchiveEntry>();

        var frmManager = GetInstance<IFormManager>(request);
        var docTypeManager = GetInstance<IDocTypeManager>(request);
        var connectedFormResp = await frmManager.GetConnectedForm(ImportInfo.FormId);

        // If the response is not a list response, the form-loading block is skipped and _isOk
        // stays true.
        var cntFormDetails = connectedFormResp as SelectResponse<List<ConnectedForm>>;
        if (cntFormDetails != null)
        {
            if (cntFormDetails.IsSuccess)
            {
                var cntFormDetail = cntFormDetails.Data ?? new List<ConnectedForm>();
                foreach(var item in cntFormDetail)
                {
                    var formPropertiesResp = await frmManager.GetList(item.ChildFormId);
                    var formImportColumnsResp = await frmManager.GetImportsColumn(item.ChildFormId);
                    var actRspForm = await frmManager.Get(item.ChildFormId);
                    var actRspSubForms = await frmManager.GetAllSubForm(item.ChildFormId);

                    // All four lookups for the child form must succeed with non-null data.
                    // Otherwise loading stops with _isOk false and nothing is stored for that
                    // form.
                    if (formPropertiesResp.IsSuccess && ((SelectResponse<List<FormProperty>>)formPropertiesResp).Data != null && formImportColumnsResp.IsSuccess && ((SelectResponse<List<ImportColumn>>)formImportColumnsResp).Data != null && actRspForm.IsSuccess && actRspForm.Data != null && actRspSubForms.IsSuccess && ((SelectResponse<List<SubForm>>)actRspSubForms).Data != null)
                    {

                        var subfrmIds = new List<long>();

                        // Each subform's properties and import columns are stored under the
                        // subform's own id. This lets the subform lists be reached from
                        // formSubformIds by parent form id.
                        foreach (var subfrm in ((SelectResponse<List<SubForm>>)actRspSubForms).Data!)
                        {
                            var lstFrmPrprtiesResp = await frmManager.GetList(subfrm.ChildFormId);
                            var lstFrmImpColumnsResp = await frmManager.GetImportsColumn(subfrm.ChildFormId);

                            if (lstFrmPrprtiesResp.IsSuccess && ((SelectResponse<List<FormProperty>>)lstFrmPrprtiesResp).Data != null && lstFrmImpColumnsResp.IsSuccess && ((SelectResponse<List<ImportColumn>>)lstFrmImpColumnsResp).Data != null)
                            {
                                this.formSubformProperties.Add(subfrm.ChildFormId, ((SelectResponse<List<FormProperty>>)lstFrmPrprtiesResp).Data!);
                                this.formSubformImpColumns.Add(subfrm.ChildFormId, ((SelectResponse<List<ImportColumn>>)lstFrmImpColumnsResp).Data!);

                                subfrmIds.Add(subfrm.ChildFormId);
                            }
                            else
                            {
                                // The break leaves only the subform loop, and _isOk false later
                                // prevents the import from starting.
                                _importErrorString = "Please Try Again, Not Able to Fetch Properties or Import Columns for Subform";
                                _isOk = false;
                                break;
                            }

                        }

                        // The parent's subform id list holds only the subforms that loaded before
                        // any failure.
                        this.formSubformIds.Add(item.ChildFormId, subfrmIds);
                        formProperties.Add(item.ChildFormId, ((SelectResponse<List<FormProperty>>)formPropertiesResp).Data!);
                        formImportColumns.Add(item.ChildFormId, ((SelectResponse<List<ImportColumn>>)formImportColumnsResp).Data!);
                        formDocSubForms.Add(item.ChildFormId, actRspSubForms.Data);

                    }
                    else
                    {
                        _importErrorString = "Please Try Again, Not Able to Fetch Properties or Import Columns";
                        _isOk = false;
                        break;

                    }

                }

            }
            // Set whenever the cast succeeded, even on success. The success paths below replace
            // it.
            _str = "Property and Import columns fetching was Not Successful";

        }

        if(_isOk)
        {
            if (ImageFilePath != null)
            {
                // Plain concatenation with no separator. For example, a configured path
                // "/uploads/" and StorageConfigId 7 give "/uploads/7".
                var _extractPath = this.Config.ExcelImageUploadPath + ImportInfo.StorageConfigId;
                
                FileHelper.InjectPath(ImageFilePath, _extractPath);
                using var memoryStream = new MemoryStream();
                FileHelper.CopyTo(ImageFilePath, memoryStream);
                // The archive is renamed to Path + "_" + FileName, and the source path below is
                // built from that same renamed form.
                Ellano.Core.Helpers.FileHelper.FileHelper.MoveFile(ImageFilePath, ImageFilePath.Path + "_" + ImageFilePath.FileName);
                memoryStream.Close();

                // The extension is lowercased before comparing, so "photos.ZIP" passes. Any other
                // type fails with the extension named in the error.
                string[] acceptedExtensions = { ".zip" };
                var fileExtension = Path.GetExtension(ImageFilePath.FileName);

                if (!acceptedExtensions.Contains(fileExtension.ToLower()))
                {
                    _isOk = false;
                    _importErrorString = $"{fileExtension} file type is Not Supported";
                }
                else
                {
                    var _sourcepath = _extractPath + "/" + ImageFilePath.Path + "_" + ImageFilePath.FileName;
                    // Each portability id gets its own extraction folder under the storage-config
                    // path.
                    var _targetpath = _extractPath + "/"+ PortabilityId;
                    await Task.Delay(100);

                    // Any plain file already at the target path is removed before the folder is
                    // created, so extraction does not collide with it.
                    if (File.Exists(_targetpath))
                    {
                        File.Delete(_targetpath);
                    }
                    Ellano.Core.Helpers.FileHelper.FileHelper.CreateFolder(_targetpath);

                    // Extraction runs on the thread pool. The fixed delays around it only pause
                    // this method and do not wait on any signal.
                    await Task.Run(() => System.IO.Compression.ZipFile.ExtractToDirectory(_sourcepath, _targetpath));
                    await Task.Delay(2000);
                    var mr = new Ellano.Platform.Managers.ModuleProviderMgr();
                    var _mInfo = ModuleId.Mod_03001(request.ClientId);

                    var userInfo = await mr.GetOriginalUserId(_mInfo, request.UserInfo.UserId);

                    var LicenceModulecheck  = new LicenceCheckManager();
                    // Checked by the caller's user id and doc type. Without a valid licence,
                    // nothing is published and the import does not start.
                    var checkLicenceResponse = await LicenceModulecheck.CheckValidLicence(request.UserInfo.UserId, request.UserInfo.DocTypeId);

                    if (checkLicenceResponse.IsSuccess)
                    {
                        // The published progress begins at 5 out of 100 for the attachment
                        // retrieval stage.
                        var globalProgress = new GlobalProgress
                        {
                            Completed = 5,
                            Total = 100,
                            Name = "Retrival of attachments"
                        };
                        // When CreatedByRole equals -2, the notification is active, addressed to
                        // the user id and named with the user's name. Otherwise it is inactive,
                        // addressed to the role id and named with the role name.
                        var _isActive = (int)userInfo.CreatedByRole == -2 ? 1 : 0;
                        var _userGroupName = (int)userInfo.CreatedByRole == -2 ? userInfo.UserName : userInfo.CreatedByRoleName;
                        var portalInfo = new PortalNotification(request.ClientId)
                        {
                            ClientId = request.ClientId,
                            InstanceId = request.UserInfo.InstanceId,
                            PortalSource = 2,
                            ModuleId = _mInfo.ModuleId,
                            DocumentId = request.UserInfo.DocumentId,
                            Stage = 0,
                            NotificationFrom = new NotificationModified
                            {
                                Identifier = request.UserInfo.UserId,
                                Name = userInfo.CreatedByRoleName
                            },
                            NotificationTo = new NotificationModified
                            {
                                Identifier = (int)userInfo.CreatedByRole == -2 ? request.UserInfo.UserId : request.UserInfo.RoleId,
                                Name = _userGroupName
                            },
                            Group = "Portability",
                            Source = "Retrival of attachments",
                            IsActive = _isActive,
                            GroupId = 1,
                            ProgressValue = globalProgress,
                            IsRelay =  true
                        };

                        _notification = true;
                        _isAttachFile = true;

                        // This group key plus the portability id as record key identify the
                        // progress entry; the same pair is removed at the end on failure.
                        var _mkey1 = new MemcachedKey("both_document_content_bulkservice");
                        var _mkey = PortabilityId.ToString();

                        var _mmgr = Ellano.Platform.Memcaches.Managers.MemCacheManager.Instance;
                        await _mmgr.SetInitialProgress(_mkey1, _mkey, portalInfo);

                        await Task.Delay(5000);
                    }
                    else
                    {
                        // Appends to the existing status text rather than replacing it.
                        _str += "No Licences Found";
                        _isOk = false;
                        _importErrorString = "No Licences Found respective to document";
                    }
                }
            }
            else if(dt != null)
            {
                // With no archive supplied, the last column header is inspected. A header such as
                // "photos.zip" yields ".zip", which means an attachment template was sent without
                // its archive, so the import is rejected. This comparison is case-sensitive.
                var fileExtension = Path.GetExtension(dt.Columns[dt.Columns.Count-1].ToString());

                if (fileExtension == ".zip")
                {
                    _isOk = false;
                    _str = "Attachment File is missing";
                    _importErrorString = "The columns are mismatched in the excel template for Attachment Import. Please download the template from the attachment import screen again";
                }
            }

            if (_isOk)
            {

                _str = "Data Processing is done";
                // Links the portability id to the uploaded import file, stamped with the caller
                // and the local time.
                var _importEntity = new ImportEntity();
                
                _importEntity.CreatedBy = request.UserInfo.UserId;
                _importEntity.CreatedDate = DateTime.Now;
                _importEntity.PortabilityId = PortabilityId;
                _importEntity.ImportFileId = ImportInfo.ImportFileId;

                // If this insert fails, neither the storage config lookup nor StartImport runs.
                var actionResp = await ImportDao.AddPortabilityEntityAsync(request, _importEntity);

                if(actionResp.IsSuccess)
                {

                    // IsDataImager is always false here, and IsAttachmentImport is true only after
                    // a licensed archive was unpacked.
                    var masterImportReq = new ImportMaster
                    {
                        FormId = ImportInfo.FormId,
                        LatestCreatedDate = request.RequestDate,
                        JobClientId = ImportInfo.JobClientId,
                        PortabilityId = PortabilityId,
                        IsDataImager = _isDataImager,
                        IsAttachmentImport = _isAttachFile,
                        ImportFileId = ImportInfo.ImportFileId,
                        ExtraInfo = ImportInfo.ExtraInfo,
                        Uuid = ImportInfo.Uuid
                    };
                    // The storage config id is used as both the lookup id and the primary key.
                    var StgConfigReq = new Ellano.Platform.Setting.Requests.StorageConfigRequest
                    {
                        StorageConfigId = ImportInfo.StorageConfigId,
                        UniPrimaryKey = ImportInfo.StorageConfigId,
                        ServiceKeys = new List<string> { "StorageConfigId" }
                    };

                    var storeConfigMan = GetInstance<Ellano.Platform.Managers.IManager_Ext>(request).GetManager<Setting.Managers.IStorageConfigManager>();
                    var respStgConfigId = await storeConfigMan.Get(StgConfigReq);

                    if (respStgConfigId.IsSuccess)
                    {
                        // Only the first matching storage config is attached. When none is found,
                        // FileStorageConfig stays unset, only the status text changes, and the
                        // import still starts.
                        if (respStgConfigId.Data is List<Ellano.Platform.Setting.Infos.StorageConfig> strrge)
                        {
                            if (strrge.Count > 0)
                            {
                                var storeCofig = strrge[0];
                                masterImportReq.FileStorageConfig = storeCofig;
                            }
                            else
                            {
                                _str = "Storage config is probebly invalid";
                            }
                        }
                        else
                        {
                            _str = "Storage config is probebly invalid.";
                        }
                    }
                    else
                    {
                        _str = "Storage config is probebly invalid";
                    }

                    // The master info is stored on the instance before StartImport is called.
                    this.masterImportInfo = masterImportReq;
                    var actrsp = await StartImport(request, _changedStringifiedData);

                    if(actrsp.IsSuccess)
                    {
                        _str = "Start Import is Done";
                        _isStartImportSuccess = true;
                        actionResp.IsSuccess = true;
                        actionResp.Message = "Import is submitted successfully";
                        // Returning here skips the failure status update and leaves any progress
                        // record in the cache.
                        return _str;

                    }

                    _str = "Import Start failed";
                }

                else
                {
                    _str = "Error in adding Portability Id";
                    _importErrorString = "Error while starting the import";

                }
            }
            else
            {
                // Keeps a reason set earlier, such as "Attachment File is missing". The
                // unsupported-extension path sets no status text, so it ends up as "Import Start
                // failed".
                if (_str == "")
                {
                    _str = "Import Start failed";
                }

            }

        }
        else
        {
            _str = "Import Start failed";
        }

        // The job is addressed by JobClientId for the status update.
        var request1 = new Ellano.Platform.Portability.Requests.ImportRequests()
        {
            jobId = ImportInfo.JobClientId
        };

        // Reached on every path except a successful StartImport, marking the job with status 4 and
        // the collected error text, which may be empty.
        var _actionResp = await UpdateImportStatus(request1, 4, _importErrorString);

        // Removes the progress record published at the licence step so that a failed import does
        // not leave its progress entry in the cache.
        if(_notification)
        {
            var _mkey1 = new MemcachedKey("both_document_content_bulkservice");
            var mkey = PortabilityId.ToString();
            
            var _mmgr = Ellano.Platform.Memcaches.Managers.MemCacheManager.Instance;
            await _mmgr.RemoveRecordKey(_mkey1, mkey);
        }
        return _str;
    }
}
