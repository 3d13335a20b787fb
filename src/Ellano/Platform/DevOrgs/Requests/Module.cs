/*
 * Rejects a module whose name or short code clashes with an existing module. ValidateAsync derives
 * a select request from the action request and queries modules twice through the resolved
 * IDevOrgManager. It gathers one message per clash into a single response. The name is compared
 * against every module the manager returns. The short code is compared only among modules with the
 * same organisation and module type, whenever those ids are set.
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
    public class Module : BaseRequest
    {
        public long ModuleId { get; set; }
        public string ModuleName { get; set; }
        public string ShortCode { get; set; }
        public string Description { get; set; }
        public long ModuleTypeId { get; set; }
        public long DevOrgId { get; set; }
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
            exp &= Exp.Eq(Infos.Module.Property.ModuleName.ToString(), ModuleName);
            // Leaving out the module's own id lets an edit keep its current name without the
            // module being reported as its own duplicate.
            if (ModuleId != 0)
                exp &= !Exp.Eq(Infos.Module.Property.ModuleId.ToString(), ModuleId);
            srequest.Filter(exp);
            SelectResponse<List<Infos.Module>> companyData = await _devOrgManager.GetModulesAsync(srequest);
            if (companyData.Result.Count > 0)
            {
                errors.Add("Module Name Already Exists");
            }
            exp = srequest.Filter();
            exp &= Exp.Eq(Infos.Module.Property.ShortCode.ToString(), ShortCode);
            if (ModuleId != 0)
                exp &= !Exp.Eq(Infos.Module.Property.ModuleId.ToString(), ModuleId);
            // These two conditions scope the short code check. With DevOrgId 3 and ModuleTypeId 2,
            // code "CRM" clashes only with another module in organisation 3 of type 2. A zero id
            // drops its condition and widens the search.
            if (DevOrgId != 0)
                exp &= Exp.Eq(Infos.Module.Property.DevOrgId.ToString(), DevOrgId);
            if (ModuleTypeId != 0)
                exp &= Exp.Eq(Infos.Module.Property.ModuleTypeId.ToString(), ModuleTypeId);
            srequest.Filter(exp);
            SelectResponse<List<Infos.Module>> companyInfo = await _devOrgManager.GetModulesAsync(srequest);
            
            if (companyInfo.Result.Count > 0)
            {
                errors.Add("Short Code Already Exists");
            }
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
