/*
 * Describes a tenant: its names, short code and EllanoId, three database connection strings with
 * decimal versions, status, industry links, and provisioning details such as database name,
 * prefix, server password, admin token, base URI and service id. Validate runs no checks and
 * always returns success.
 */
using System;
using Ellano.Platform;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class Tenant : BaseRequest, IRequest
    {
        public long TenantId { get; set; }
        public string TenantName { get; set; }
        public string ShortCode { get; set; }
        public string EllanoId { get; set; }

        /// <summary>
        /// RDb, ADb and NsDb each pair one of these connection strings with a matching version
        /// property below.
        /// </summary>
        public string RDbConStr { get; set; }
        public string ADbConStr { get; set; }
        public string NsDbConStr { get; set; }

        public decimal RDbVersion { get; set; }
        public decimal ADbVersion { get; set; }
        public decimal NsDbVersion { get; set; }
        public int StatusId { get; set; }
        public long AssignedTenantId { get; set; }
        public long IndustryId { get; set; }
        public long IndustryTenantId { get; set; }

        public string TemplateDbName { get; set; }
        public int DbCode { get; set; }

        public string DatabaseName { get; set; }

        public string FilePath { get; set; }

        public string ServerPassword { get; set; }

        public string DbPrefix { get; set; }

        public string AdminAuthToken { get; set; }

        public string BaseUri { get; set; }

        public int ServiceId { get; set; }
        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            return response = ActionResponse.CreateSuccessResponse("Success", null);
        }

        #endregion
    }
}
