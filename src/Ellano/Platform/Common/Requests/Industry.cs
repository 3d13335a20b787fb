/*
 * Describes an industry with its name, description, file path, app keys, unique id, tenant and an
 * attached file. Validate always returns success.
 */
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    public class Industry : BaseRequest, IRequest
    {
        public long IndustryId { get; set; }
        public string IndustryName { get; set; }
        public string FilePath { get; set; }
        public string Description { get; set; }

        public string UniqueId { get; set; }
        public long TenantId { get; set; }
        public string AppUniqueKeys { get; set; }
        /// <summary>
        /// File here resolves to the type from Ellano.Core.Helpers.Files.Requests, because
        /// System.IO is not imported in this file.
        /// </summary>
        public File FileData { get; set; }

        public bool IsDefaultData { get; set; }

        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }

        #endregion
    }
}
