/*
 * Reads and refreshes service-tenant records. The two query methods AND their fixed conditions
 * onto any filter already on the request, then fetch one record or a list. The refresh fetches all
 * tenants, then loads the existing service-tenant entities with the request switched to common
 * mode. It upserts one entity per tenant, matched by tenant id, and stamps the tenant's service id
 * and the current UTC time.
 */
using System.Threading.Tasks;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Managers;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Dependency;
using Ellano.Platform.Common.Managers;
using System.Collections.Generic;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Automation.Entities;

namespace Ellano.Platform.Automation.Managers {

	internal class ServiceTenantManager : BaseManager, IServiceTenantManager {

		public async Task<SelectResponse<ServiceTenant>> GetServiceTenantAsync(SelectRequest request, long TenantId) {
			Exp filter = Exp.Eq(ServiceTenant.Property.AssignedTenantId.ToString(), TenantId);
			// This changes the caller's request: its filter is replaced by the combined one, so
			// any reuse of the request keeps the tenant condition.
			filter = request.Filter() == null ? filter : (request.Filter() & filter);
			request.Filter(filter);
			return await GetSingleAsync<ServiceTenant>(request);
		}
		public async Task<SelectResponse<List<ServiceTenant>>> GetServiceTenantsByServiceAsync(SelectRequest request, int ServiceId) {
			// Only rows with audit status 1 match, and that is the status the refresh gives to new
			// entities.
			Exp filter = Exp.Eq(ServiceTenant.Property.AuditStatusId.ToString(), 1)
				& Exp.Eq(ServiceTenant.Property.ServiceId.ToString(), ServiceId);
			filter = request.Filter() == null ? filter : (request.Filter() & filter);
			request.Filter(filter);
			return await GetListAsync<ServiceTenant>(request);
		}

		public async Task RefreshServiceTenantsAsync(ActionRequest request) {
			var _commonManager = DependencyConfig.Resolve<ICommonManager>();

			// Check Tenants From Mdb
			var srequest = SelectRequest.FromRequest(request);
			var tenantsRes = await _commonManager.GetTenantsAsync(srequest);
			var tenants = tenantsRes.Result;
			
			// Get Entity From Ms
			srequest.IsCommonRequest = true;
			var entitylist = await _nsRepository.GetListAsync<ServiceTenantEntity>(srequest);
			var actionrequest = ActionRequest.FromRequest(request);
			
			// Insert or Update ServiceTenant Entity
			foreach (Tenant tenant in tenants) {
				// Entities with no matching tenant are left as they are; if several match, Find
				// returns the first.
				var entity = entitylist.Find(x => x.AssignedTenantId == tenant.TenantId);
				if (entity == null) {
					entity = new ServiceTenantEntity {
						AssignedTenantId = tenant.TenantId,
						AuditStatusId = 1
					};
					entity.__IsNewEntity = true;
				}
				entity.ServiceId = tenant.ServiceId;
				entity.LastExecutedDate = System.DateTime.UtcNow;
				await _nsRepository.SaveAsync(actionrequest, entity);
			}
		}

	}
}
