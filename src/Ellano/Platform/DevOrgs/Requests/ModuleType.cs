/*
 * Ensures that a module type name is not already used by another module type before it is saved.
 * It queries module types through the resolved IDevOrgManager with a filter on the name and
 * records a message when any row matches.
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
    public class ModuleType : BaseRequest
    {        
        public long ModuleTypeId { get; set; }
        public string ModuleTypeName { get; set; }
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
            IDevOrgManager _devOrgManager = DependencyConfig.Resolve<IDevOrgManager>();

            Exp exp = srequest.Filter();
            exp &= Exp.Eq(Infos.ModuleType.Property.ModuleTypeName.ToString(), ModuleTypeName);
            // A zero id marks a new type and is compared against every row. Otherwise the type's
            // own row is left out, so updating type 4 without renaming it passes.
            if (ModuleTypeId != 0)
                exp &= !Exp.Eq(Infos.ModuleType.Property.ModuleTypeId.ToString(), ModuleTypeId);
            srequest.Filter(exp);
            SelectResponse<List<Infos.ModuleType>> companyData = await _devOrgManager.GetModuleTypesAsync(srequest);
            if (companyData.Result.Count > 0)
            {
                errors.Add("Module Type Name Already Exists");
            }
            // Only one message is possible here, so the result is success exactly when the name
            // query returned no rows.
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
