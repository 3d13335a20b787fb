/*
 * Turns a file path into a file record, first writing the supplied file data to that path when
 * nothing exists there yet. It resolves the file helper from the dependency container and asks it
 * whether the path exists. An existing file fills a new record whose ids start at zero. A missing
 * file with data is saved under the caller's tenant, and then the method calls itself again to
 * read the result back. Every path ends in a success response.
 */
using System.IO;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Enums;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Files.Resources;
using Ellano.Platform.Files.Requests;
using Ellano.Platform.Keys;

// ReSharper disable once CheckNamespace
namespace Ellano.Platform.Files.Providers
{ 
    internal partial class DefaultFileProvider:IFileProvider   
    {
        public async Task<ActionResponse<Files.Infos.File>> SaveFileAsync(ActionRequest request, Files.Requests.File obj)
        {
           

            IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
            Files.Infos.File fileInfo = new Files.Infos.File();
            if (string.IsNullOrEmpty(obj.FilePath)  == false)
            {
                Core.Helpers.Files.Infos.File fileData =   await fileHelper.GetFileInfoAsync(obj.FilePath);
                if (fileData != null && fileData.Exists == true)
                {
                    fileInfo = new Files.Infos.File()
                    {
                        FileId = 0,
                        FileName = fileData.FileName,
                        SourceFileId = 0,
                        FileType = string.IsNullOrEmpty(fileData.FileType)==false? fileData.FileType.Replace(".","") : string.Empty,
                        FilePath = fileData.FilePath,
                        FileTitle = fileData.FileName
                    };
                }
                else if (fileData != null && fileData.Exists == false)
                {
                    if (string.IsNullOrEmpty(obj.FileData) ==false)
                    {
                        Core.Helpers.Files.Requests.File fileObj = new Core.Helpers.Files.Requests.File(obj.FileData,string.Empty);
                        fileObj.FilePath = obj.FilePath;
                        string result = await  fileHelper.SaveFileAsync(fileObj,request.Identity.TenantId);
                        // The repeated call sends the same request back through the lookup, so the
                        // record is built from the file's details as the helper now reports them.
                        return await SaveFileAsync(request, obj);
                    }
                  
                }

            }
      


            // An empty path, a null lookup, or a missing file with no data all reach this line
            // with the blank record created at the start, still marked as success.
            return ActionResponse<Files.Infos.File>.CreateSuccessResponse("sucess", fileInfo);
        }
    }
}
