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
        /// method to get structure as per given structurename async
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="structureName"></param>
        /// <returns></returns>
        Task<SelectResponse<Structures>> GetStructureAsync(SelectRequest srequest, string structureName);

        /// <summary>
        /// method to get structure async
        /// </summary>
        /// <param name="srequest"></param>
        /// <returns></returns>
        Task<SelectResponse<List<Structures>>> GetStructuresAsync(SelectRequest srequest);

        /// <summary>
        /// method to get structure as per given structureid async
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="structureid"></param>
        /// <returns></returns>
        Task<SelectResponse<Structures>> GetStructureByIdAsync(SelectRequest srequest, long structureid);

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
        /// <summary>
        /// Singular lookup by portlet id plus DropOrderIndex. GetStructureDesignsByPortletIdAsync
        /// returns every design for the portlet, while this one narrows to one drop position.
        /// </summary>
        Task<SelectResponse<StructureDesign>> GetStructureDesignByPortletIdAsync(SelectRequest srequest, long PortletId, int DropOrderIndex);

    }
}
