/*
 * Carries a source create or update request. ValidateAsync rejects, with a 417 error, a name that
 * another source already has, and succeeds otherwise.
 */
using System;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Data;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Dependency;
using Exp = Ellano.Data.Expressions.Exp;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class Source : BaseRequest
    {
        public long SourceId { get; set; }
        public string SourceName { get; set; }
        public string Description { get; set; }
        public long TenantId { get; set; }
        public long StageId { get; set; }
        public string UniqueId { get; set; }

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var exp = srequest.Filter();

            // A nonzero SourceId leaves the source itself out, so resaving source 4 as Main fails
            // only if a different source is named Main; with SourceId 0, every source with the
            // same name counts.
            if (this.SourceId != 0)
                exp &= !Exp.Eq(Ellano.Platform.Integrations.Infos.Source.Property.SourceId.ToString(), this.SourceId);
            // Unlike the service check, no provider, tenant or stage condition is added, so names
            // are compared across whatever rows the incoming filter allows.
            exp &= Exp.Eq(Ellano.Platform.Integrations.Infos.Source.Property.SourceName.ToString(), this.SourceName);
            srequest.Filter(exp);
            var _sourceManager = DependencyConfig.Resolve<ISourceManager>();
            var data = await _sourceManager.GetSourcesAsync(srequest);
            if (data.Result.Count > 0)
            {
                result = ActionResponse.CreateErrorResponse("417", "Source Already Exists");
            }
            else
            {
                result = ActionResponse.CreateSuccessResponse("Success", null);
            }
            return result;
        }
    }
}
