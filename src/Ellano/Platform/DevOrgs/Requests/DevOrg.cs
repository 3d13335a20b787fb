/*
 * Checks that a development organisation's name and short code are not already taken before it is
 * saved. ValidateAsync builds a select request from the incoming action request and narrows its
 * filter once for the name and once for the short code. Each time it asks the resolved
 * IDevOrgManager for matching rows. Both lookups always run, so a caller can get both messages at
 * once, and the collected messages become either a success or an error response.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.DevOrgs.Managers;
using Ellano.Platform.DevOrgs.Infos;
using Ellano.Dependency;
using System.Threading.Tasks;
using Ellano.Platform.Keys;
using Ellano.Data.Expressions;

namespace Ellano.Platform.DevOrgs.Requests
{
    [Serializable()]
    public class DevOrg : BaseRequest
    {
        public long DevOrgId { get; set; }
        public string DevOrgName { get; set; }
        public string ShortCode { get; set; }
        public string Description { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {

            return null;
        }
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            List<string> errors = new List<string>();
            IDevOrgManager _companyManager = DependencyConfig.Resolve<IDevOrgManager>();

            Exp exp = srequest.Filter();
            exp &= Exp.Eq(Infos.DevOrg.Property.DevOrgName.ToString(), DevOrgName);
            // A zero id marks a new record. A non-zero id leaves out the record's own row, so
            // saving id 5 under its current name "Acme" clashes only if another row is also named
            // "Acme".
            if (DevOrgId != 0)
                exp &= !Exp.Eq(Infos.DevOrg.Property.DevOrgId.ToString(), DevOrgId);
            srequest.Filter(exp);
            SelectResponse<List<Infos.DevOrg>> companyData = await _companyManager.GetDevOrgsAsync(srequest);
            if (companyData.Result.Count > 0)
            {
                errors.Add("Company Name Already Exists");
            }
            exp = srequest.Filter();
            exp &= Exp.Eq(Infos.DevOrg.Property.ShortCode.ToString(), ShortCode);
            if (DevOrgId != 0)
                exp &= !Exp.Eq(Infos.DevOrg.Property.DevOrgId.ToString(), DevOrgId);
            srequest.Filter(exp);
            SelectResponse<List<Infos.DevOrg>> companyInfo = await _companyManager.GetDevOrgsAsync(srequest);
            
            if (companyInfo.Result.Count > 0)
            {
                errors.Add("Short Code Already Exists");
            }
            // Any collected message turns the whole result into an error response that carries
            // every message, with "417" as its code.
            if (errors.Count == 0)
            {
                result = ActionResponse.CreateSuccessResponse("Success", null);
            }
            else
            {
                result = ActionResponse.CreateErrorResponse("417", errors);
            }
            return result;
        }
    }
}
