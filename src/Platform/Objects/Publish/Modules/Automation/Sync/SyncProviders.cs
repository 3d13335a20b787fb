/*
 * Request naming a tenant, a database name and RDBConnectionString, with an IsIndividual flag;
 * Validate throws NotSupportedException rather than returning a response.
 */
using System;
using Ellano.Data.Filter;
using Ellano.Data;
using Ellano.Platform.Data;

namespace Platform.Objects.Publish.Modules.Automation.Sync
{
  public class SyncProviders : BaseRequest, IRequest
  {
    public int TenantId { get; set; }
    public string DBName { get; set; }
    public string RDBConnectionString { get; set; }
    public bool IsIndividual { get; set; }
    public ActionResponse Validate(ActionRequest request)
    {
      throw new NotSupportedException();
    }
  }
}
