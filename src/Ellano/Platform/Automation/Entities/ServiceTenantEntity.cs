/*
 * Maps one row of the service-tenant table, keyed by a string id, linking an assigned tenant to a
 * service with an audit status.
 */
using System;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities {

	internal class ServiceTenantEntity : BaseEntity, IEntity<string> {

		public string __TableName => "ellanocommon_servicetenants";
		public string __PkColumn => "ServiceTenantId";
		public string ServiceTenantId { get; set; }
		public long AssignedTenantId { get; set; }
		/// <summary>
		/// Set to the current UTC time each time the refresh saves this entity.
		/// </summary>
		public DateTime LastExecutedDate { get; set; }
		public int AuditStatusId { get; set; }
		public int ServiceId { get; set; }
		public string __Id { get; set; }
	}
}
