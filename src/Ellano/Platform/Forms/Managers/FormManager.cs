/*
 * Exposes form actions that save dynamic form data and upload a file. Both save entry points hand
 * the posted object to a six-argument SaveDynamicFormAsync overload, and differ only in its final
 * boolean flag. On failure they return an error response with code "417"; otherwise they pass the
 * message and result through. The upload action reads FileData and FilePath from the posted object
 * and saves them through a file helper under the caller's tenant id. Dependencies are resolved
 * from DependencyConfig, some in field initializers and the rest in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using System.Dynamic;
using Ellano.Platform.Files.Requests;

namespace Ellano.Platform.Forms.Managers
{
    partial class FormManager : BaseManager, IFormManager
    {
        private readonly IReflectionHelper reflectionHelper = null;
        /// <summary>
        /// Field initializers run before the constructor body, so tagManager and portabilityManager
        /// are already resolved when the constructor starts.
        /// </summary>
        private readonly ITagManager tagManager = DependencyConfig.Resolve<ITagManager>();
        private readonly IDocTypeManager doctypeManager = null;
        private readonly IReportManager reportManager = null;
        private readonly IDataListManager datalistManager = null;
        private readonly IFileManager fileManager = null;
        private readonly ICacheHelper cacheHelper = null;
        private readonly Ellano.Core.Helpers.IFileHelper fileHelper = null;
        private readonly Ellano.Platform.Portability.Managers.IPortabilityManager portabilityManager = DependencyConfig.Resolve<Ellano.Platform.Portability.Managers.IPortabilityManager>();
        private string _autoCompleteUniqueId = "autocomplete";
        private string _scanUniqueId = "scancontrol";

        /// <summary>
        /// default constructor
        /// </summary>
        public FormManager()
        {
            this.doctypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            this.reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
            this.datalistManager = DependencyConfig.Resolve<IDataListManager>();
            this.reportManager = DependencyConfig.Resolve<IReportManager>();
            this.fileManager = DependencyConfig.Resolve<IFileManager>();
            this.cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            this.fileHelper = DependencyConfig.Resolve<IFileHelper>();
        }


        /// <summary>
        /// save dynamic form
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FormId"></param>
        /// <returns></returns>
        public async Task<ActionResponse> SaveDynFormAsync(ActionRequest request, long FormId, ExpandoObject obj)
        {

            // Passes null, 0 and false for the extra arguments; the dynamicsave action below
            // passes true in the last place.
            var response = await this.SaveDynamicFormAsync(request, FormId, obj, null, 0, false);

            if (response.Status == ResponseStatus.Failure)
            {
                // Every failure maps to code "417", whatever caused it, and keeps the inner
                // message.
                return ActionResponse.CreateErrorResponse("417", response.Message);
            }

            return ActionResponse.CreateSuccessResponse(response.Message, response.Result);
            
        }

        [ActionMethod(
            ApiName = "UploadFile",
            AppName = "platform",
            Description = "Upload File",
            UniqueName = "ellano_platform_forms_uploadfile",
            MethodName = "uploadfile",
            ModuleName = "forms",
            PackageName = "ellano")]
        public async Task<ActionResponse> UploadFileAsync(ActionRequest request, ExpandoObject reqObj)
        {
            var srequest = SelectRequest.FromRequest(request);
            // ExpandoObject implements IDictionary<string, object>, so a missing key throws
            // KeyNotFoundException here, and a null value fails on the ToString call.
            IDictionary<string, dynamic> newDictObj = reqObj;
            // Convert.ChangeType to object keeps the string as is, so FileData and FilePath both
            // end up as plain strings.
            dynamic FileData = Convert.ChangeType(newDictObj["FileData"].ToString(), typeof(object)).ToString();
            dynamic FilePath = Convert.ChangeType(newDictObj["FilePath"].ToString(), typeof(object)).ToString();
            Ellano.Core.Helpers.IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            // The File is built from the data with an empty second argument, and its path is set
            // on the next line.
            Ellano.Core.Helpers.Files.Requests.File obj = new Ellano.Core.Helpers.Files.Requests.File(FileData, string.Empty);
            obj.FilePath = FilePath;
            var outcome = await _fileHelper.SaveFileAsync(obj, srequest.Identity.TenantId);
            // A null or empty result from SaveFileAsync counts as failure; the error uses the enum
            // name "Failure" as its code and an empty message.
            if (string.IsNullOrEmpty(outcome))
                return ActionResponse.CreateErrorResponse(ResponseStatus.Failure.ToString(), string.Empty);
            return ActionResponse.CreateSuccessResponse("200", "Success");
        }

        [ActionMethod(
            ApiName = "dynamicsave",
            AppName = "platform",
            Description = "save form data",
            UniqueName = "ellano_platform_forms_dynamicsave",
            MethodName = "savedynform",
            ModuleName = "forms",
            PackageName = "ellano",
            EnableLog = true,
            HasIdValue = true)]
        public async Task<ActionResponse> SaveDynamicFormAsync(ActionRequest request, long FormId, ExpandoObject reqObj)
        {
            // The final argument is true here, which is the only difference from SaveDynFormAsync
            // above.
            var response = await this.SaveDynamicFormAsync(request, FormId, reqObj, null, 0, true);

            if (response.Status == ResponseStatus.Failure)
            {
                return ActionResponse.CreateErrorResponse("417", response.Message);
            }

            return ActionResponse.CreateSuccessResponse(response.Message, response.Result);
        }

    }
}
