namespace Ellano.Platform.DevOrgs.Managers
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ellano.Core.Helpers.AutoComplete;
    using Ellano.Platform.Data;
    using Ellano.Platform.DevOrgs.Infos;

    /// <summary>
    /// Represents an interface for managing DevOrg objects.
    /// </summary>
    public interface IDevOrgManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// Retrieves the DevOrg object with the specified ID.
        /// </summary>
        /// <param name="request">The request parameters.</param>
        /// <param name="DevOrgId">The ID of the DevOrg object.</param>
        /// <returns>The DevOrg object.</returns>
        Task<SelectResponse<DevOrg>> GetDevOrgAsync(SelectRequest request, long DevOrgId);

        /// <summary>
        /// Retrieves the DevOrg object with the specified name.
        /// </summary>
        /// <param name="request">The request parameters.</param>
        /// <param name="DevOrgName">The name of the DevOrg object.</param>
        /// <returns>The DevOrg object.</returns>
        Task<SelectResponse<DevOrg>> GetDevOrgAsync(SelectRequest request, string DevOrgName);

        /// <summary>
        /// Retrieves a list of DevOrg objects.
        /// </summary>
        /// <param name="request">The request parameters.</param>
        /// <returns>A list of DevOrg objects.</returns>
        Task<SelectResponse<List<DevOrg>>> GetDevOrgsAsync(SelectRequest request);

        /// <summary>
        /// Saves a DevOrg object.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="obj">The DevOrg object to be saved.</param>
        /// <returns>The action response containing the saved DevOrg object.</returns>
        Task<ActionResponse<DevOrg>> SaveDevOrgAsync(ActionRequest request, Requests.DevOrg obj);

        /// <summary>
        /// Retrieves a list of DevOrg objects for autocomplete purposes.
        /// </summary>
        /// <param name="srequest">The select request.</param>
        /// <param name="term">The search term.</param>
        /// <param name="authtoken">The authentication token.</param>
        /// <returns>The select response containing the autocomplete results.</returns>
        Task<SelectResponse<List<Option>>> DevOrgsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken);

        /// <summary>
        /// Retrieves the module type with the specified ID.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="ModuleTypeId">The ID of the module type.</param>
        /// <returns>The select response containing the module type.</returns>
        Task<SelectResponse<ModuleType>> GetModuleTypeAsync(SelectRequest request, long ModuleTypeId);

        /// <summary>
        /// Retrieves the module type with the specified name.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="ModuleTypeName">The name of the module type.</param>
        /// <returns>The select response containing the module type.</returns>
        Task<SelectResponse<ModuleType>> GetModuleTypeAsync(SelectRequest request, string ModuleTypeName);

        /// <summary>
        /// Retrieves a list of module types.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <returns>A list of module types.</returns>
        Task<SelectResponse<List<ModuleType>>> GetModuleTypesAsync(SelectRequest request);

        /// <summary>
        /// Saves a module type.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="obj">The module type to be saved.</param>
        /// <returns>The action response containing the saved module type.</returns>
        Task<ActionResponse<ModuleType>> SaveModuleTypeAsync(ActionRequest request, Requests.ModuleType obj);

        /// <summary>
        /// Retrieves a list of module types for autocomplete purposes.
        /// </summary>
        /// <param name="srequest">The select request.</param>
        /// <param name="term">The search term.</param>
        /// <param name="authtoken">The authentication token.</param>
        /// <returns>The select response containing the list of module types.</returns>
        Task<SelectResponse<List<Option>>> ModuleTypesAutoCompleteAsync(SelectRequest srequest, string term, string authtoken);

        /// <summary>
        /// Retrieves the module with the specified ID.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="ModuleTypeId">The ID of the module.</param>
        /// <returns>The select response containing the module.</returns>
        Task<SelectResponse<Module>> GetModuleAsync(SelectRequest request, long ModuleTypeId);

        /// <summary>
        /// Retrieves the module with the specified name.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="ModuleTypeName">The name of the module.</param>
        /// <returns>The select response containing the module.</returns>
        Task<SelectResponse<Module>> GetModuleAsync(SelectRequest request, string ModuleTypeName);

        /// <summary>
        /// Retrieves a list of modules.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <returns>A list of modules.</returns>
        Task<SelectResponse<List<Module>>> GetModulesAsync(SelectRequest request);

        /// <summary>
        /// Saves a module.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="obj">The module to be saved.</param>
        /// <returns>The action response containing the saved module.</returns>
        Task<ActionResponse<Module>> SaveModuleAsync(ActionRequest request, Requests.Module obj);
    }
}
