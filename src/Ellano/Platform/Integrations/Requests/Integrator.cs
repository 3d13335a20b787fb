/*
 * Checks, before an integrator is saved, that its name and, for a new integrator, its email are
 * not already taken. ValidateAsync copies the incoming request's filter and leaves out the record
 * being edited. It asks the integrator manager for an integrator with the given name, and only for
 * a new integrator asks the membership manager for a user with the given email. Either clash
 * returns an error response coded 417.
 */
using System;
using System.Threading.Tasks;

using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;

using Ellano.Platform.Integrations.Managers;

using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Integrations.Requests
{    
    [Serializable]
    public class Integrator : BaseRequest
    {
        public long IntegratorId { get; set; }

        public String IntegratorName { get; set; }

        public int IntegratorType { get; set; }

        public String ProviderIds { get; set; }

        public String Description { get; set; }

        public int IntegratorReferenceId { get; set; }

        public string UniqueId { get; set; }

        public String Email { get; set; }

        public String PhoneNumber { get; set; }       

        public bool IsUser { get; set; }

        public String StaticSession { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);

            IIntegratorManager _integrationManager = DependencyConfig.Resolve<IIntegratorManager>();

            //+ For Exp Comparison with IntegratorName and IntegratorId
            Exp exp = srequest.Filter();

            // A non-zero id means an existing record is being updated, so that id is excluded; for
            // example, integrator 5 keeping its current name does not match itself.
            if (IntegratorId != 0)
                exp &= !Exp.Eq(Infos.Integrator.Property.IntegratorId.ToString(), IntegratorId);

            //+ Override with current exp
            srequest.Filter(exp);

            //+ Check IntegratorName is Exits?
            var intData = await _integrationManager.GetIntegratorAsync(srequest, IntegratorName);

            if (intData.Result != null)
            {
                return ActionResponse.CreateErrorResponse("417", "Integrator Name Already Exists");
            }

            // An update that passes the name check returns a success response; a new integrator
            // that passes the email check returns the response created at the start of the method.
            if (IntegratorId == 0)
            {
                //+ Check Email is Exists?
                IMembershipManager _membershipManager = DependencyConfig.Resolve<IMembershipManager>();

                var userData = await _membershipManager.GetUserAsync(srequest, Email);

                if (userData.Result != null)
                {
                    return ActionResponse.CreateErrorResponse("417", "Email Already Exists");
                }
            }
            else
            {
                result = ActionResponse.CreateSuccessResponse("Success");
            }

            return result;
        }
    }
}
