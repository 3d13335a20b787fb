/*
 * Declares the asynchronous visitor operations a manager exposes: lookups take a SelectRequest and
 * return a SelectResponse, while the agreement and mobile-number check take an ActionRequest and
 * return an ActionResponse of Visitor.
 */
using Galmelio.CRM.Visitors.Infos;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Templates.Infos;

namespace Galmelio.CRM.Visitors.Managers
{
    public interface IVisitorManager : IManager
    {

        /// <summary>
        /// Unlike the other lookups, this returns PrintTemplate records rather than Visitor
        /// records, selected by a single visitor id.
        /// </summary>
        Task<SelectResponse<PrintTemplate>> GetVisitorshtmlAsync(SelectRequest srequest, long visitorid);


        #region Visitor
        Task<SelectResponse<Visitor>> GetpreVisitorsAsync(SelectRequest srequest, string code);
        Task<ActionResponse<Visitor>> VisitorAgreementAsync(ActionRequest arequest, long VisitorId);
        Task<ActionResponse<Visitor>> checkMobileNumberAsync(ActionRequest arequest, string mobileNumber, string emailId);
        Task<SelectResponse<Visitor>> GetVisitorsAsync(SelectRequest srequest, long VisitorId);
        Task<SelectResponse<Visitor>> GetInstallappAsync(SelectRequest srequest, long VisitorId);
        Task<SelectResponse<Visitor>> VisitorsbyMobileNumberAsync(SelectRequest srequest, string MobileNumber);
        #endregion

    }
}
