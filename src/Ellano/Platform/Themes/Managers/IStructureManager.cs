using Ellano.Platform.Data;
using Ellano.Platform.Themes.Infos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// interface for structure operations
    /// </summary>
    public interface IStructureManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// method to refresh structures in database async
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<ActionResponse> RefreshStructuresAsync(ActionRequest request);

        /// <summary>
        /// Get Structure Design based on StructureDesignId.
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="StructureDesignId"></param>
        /// <returns></returns>
        Task<SelectResponse<StructureDesign>> GetStructureDesignAsync(SelectRequest srequest, long StructureDesignId);

        /// <summary>
        /// Get Structure Design by PortletId.
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="PortletId"></param>
        /// <returns></returns>
        Task<SelectResponse<List<StructureDesign>>> GetStructureDesignsByPortletIdAsync(SelectRequest srequest, long PortletId);

        /// <summary>
        /// Save Structure Design based on StructureDesignId.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="StructureDesign"></param>
        /// <returns></returns>
        Task<ActionResponse<StructureDesign>> SaveStructureDesignAsync(ActionRequest request, Requests.StructureDesign StructureDesign);

        /// <summary>
        /// Delete Structure Design based on StructureDesignId.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="StructureDesignId"></param>
        /// <returns></returns>
        Task<ActionResponse<StructureDesign>> DeleteStructureDesignAsync(ActionRequest request, long StructureDesignId);
        /// <summary>
        /// Takes no id beyond the request, so which structure designs it deletes is decided from
        /// the request alone.
        /// </summary>
        Task<ActionResponse<StructureDesign>> DeleteStructureLayoutInstallAppIdAsync(ActionRequest request);

    }
}
