using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Infos;

namespace Ellano.Platform.Common.Managers
{
    /// <summary>
    /// Provide implementation for the methods defined to manage Industries
    /// </summary>
    public interface IIndustryManager : Ellano.Platform.Managers.IManager
    {

        /// <summary>
        /// This action provides the save functionality of the Industry object. If the table details are passed, then the user will be saved along with the table details. And if the WorkflowId property in the obj is less than zero, it treated as new user, else the user is updated in the database.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user of the IT application and who could verify the user's access details.</param>
        /// <param name="obj">This is the Industry object that has to be saved in the database. </param>
        /// <returns>The Industry information would be returned as response</returns>
        Task<ActionResponse<Industry>> SaveIndustryAsync(ActionRequest request, Requests.Industry obj);

        /// <summary>
        /// This method fetches the specified Industry defined in the id.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <param name="IndustryId">This is the  id of the Industry record that is to be fetched from the database.</param>
        /// <returns>Output would provide the detail of the specified Industry alone</returns>
        /// 
        Task<SelectResponse<Industry>> GetIndustryAsync(SelectRequest request, long IndustryId);

        /// <summary>
        /// This methods fetches the list of Industrys that are available
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <returns>This would provide the list of Industrys satisfying the criteria provided in the request object</returns>
        Task<SelectResponse<List<Industry>>> GetIndustriesAsync(SelectRequest request);

        /// <summary>
        /// Takes the same RegisterTenantUser object as the template and tenant registration calls
        /// in ICommonManager. The result has no payload, only a success state.
        /// </summary>
        Task<ActionResponse> CreateIndustryTemplateDBAsync(ActionRequest request, Requests.RegisterTenantUser Obj);
    }
}
