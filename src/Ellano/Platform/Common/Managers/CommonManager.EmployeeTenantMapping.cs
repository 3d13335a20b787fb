/*
 * Links one ellanoid to a comma-separated list of tenants. For each tenant it adds a row to
 * ellanocommon_usertenants when no matching row exists, then runs a per-employee SQL script inside
 * that tenant. The script text is fetched once from fn_employeemappingqry before the loop and
 * reused for every tenant. The shared request carries state across steps: Identity.TenantId is
 * switched to each tenant before the script connection is opened, and IsCommonRequest is toggled
 * around the common-table writes. The caller's tenant id is restored at the end or before a
 * rethrow, and per-tenant failures are gathered into one Error response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Data.Sql;
using Ellano.Data;
using System.Threading.Tasks;
using Ellano.Platform.Entities;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System.Data;
using Ellano.Helpers;
using System.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Dynamic;
using System.Xml;
using System.Xml.Serialization;
using Formatting = System.Xml.Formatting;
using System.Net.Mail;
using Ellano.Core;
using Microsoft.Extensions.Configuration;
using System.Net.Http;
using System.Data.Common;
using System.Transactions;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : ICommonManager
    {
        public async Task<ActionResponse> ConnectedTenants(ActionRequest request, dynamic obj) 
        {
            // Kept so the caller's tenant can be restored, because the loop overwrites
            // request.Identity.TenantId.
            var tempTenantId = request.Identity.TenantId;
            EllanoTenantMapping ellanoTenantMapping = new EllanoTenantMapping();
            ellanoTenantMapping.EllanoId = obj["ellanoid"].ToString();
            string tenantIds = obj["tenantids"];
            // Each comma-separated part must parse as an int, so "3,7" gives [3, 7]. An empty or
            // non-numeric part makes Convert.ToInt32 throw before anything is written. Duplicate
            // ids are kept.
            var resultList = tenantIds.ToString().Split(',').Select(s => Convert.ToInt32(s)).ToList();
            ellanoTenantMapping.tenantIds = resultList;
            SelectRequest selectRequestEmployeeMapping = SelectRequest.FromRequest(request);
            var filterContextTenant = Exp.In("tenantid", ellanoTenantMapping.tenantIds);
            selectRequestEmployeeMapping.Filter(filterContextTenant);
            List<long> nonEmployeeIds = new List<long>();
            string qry = string.Empty;
            // Single quotes in the id are doubled so it stays one SQL string literal in the
            // function call. The function's qry column holds the script that is later run in each
            // tenant.
            var selectContextEmployeeMapping = new Select(@$"fn_employeemappingqry('{ellanoTenantMapping.EllanoId.Replace("'", "''")}', false)").AllColumns();
            var employeeMappingDt = await _repository.GetDataTableAsync(selectRequestEmployeeMapping, selectContextEmployeeMapping);
            if (employeeMappingDt != null && employeeMappingDt.Rows.Count > 0)
            {
                // Only the first row is read; if no row comes back, qry keeps its initial value.
                qry = employeeMappingDt.Rows[0]["qry"].ToString();
            }
            List<UserTenant> userTenantList = new List<UserTenant>();
            selectRequestEmployeeMapping.Filter(filterContextTenant);
            // Existing links for the listed tenants are read once, before the loop. A null Result
            // leaves the list empty, so every tenant gets a new link row.
            var result = await _repository.GetUserTenantsAsync(selectRequestEmployeeMapping, ellanoTenantMapping.tenantIds);
            if (result.Result != null)
            {
                userTenantList = result.Result;
            }
            List<string> errormessage = new List<string>();
            string message = string.Empty;
           
            for (int i = 0; i < ellanoTenantMapping.tenantIds.Count; i++)
            {
                var status = ResponseStatus.Success;
                try
                {
                    // A link row is inserted only when no existing row matches both this ellanoid
                    // and this tenant id.
                    if (userTenantList.Count == 0 || !userTenantList.Exists(x => x.EllanoId == ellanoTenantMapping.EllanoId && x.TenantId == ellanoTenantMapping.tenantIds[i]))
                    {
                        // IsIdentity with PkColumn usertenantid and Id 0 describe a new row whose
                        // key is generated by the database.
                        var entityOptionsUser = new EntityOptions
                        {
                            IsIdentity = true,
                            IsNewEntity = true,
                            TableName = "ellanocommon_usertenants",
                            PkColumn = "usertenantid",
                            IsExcludeFromAudit = false,
                            Id = 0
                        };

                        dynamic resulttokenUserTenant = new Dictionary<string, object>();
                        resulttokenUserTenant.Add("ellanoid", ellanoTenantMapping.EllanoId);
                        resulttokenUserTenant.Add("tenantid", ellanoTenantMapping.tenantIds[i]);
                        resulttokenUserTenant.Add("versionguid", Guid.NewGuid().ToString());
                        resulttokenUserTenant.Add("statusid", 1);
                        resulttokenUserTenant.Add("createddate", DateTime.Now);
                        resulttokenUserTenant.Add("createdby", 1);
                        resulttokenUserTenant.Add("isdefault", false);

                        // IsCommonRequest is set only for the save of the common-table row and is
                        // reset right after it.
                        request.IsCommonRequest = true;
                        ActionResponse result1 = await _repository.SaveAsync(request, entityOptionsUser, resulttokenUserTenant);
                        // A failed save records a message and sets status to Failed, so the script
                        // is skipped for this tenant.
                        if (result1.Status == ResponseStatus.Failed)
                        {
                            status = ResponseStatus.Failed;
                            errormessage.Add("Error for tenant -" + ellanoTenantMapping.tenantIds[i] + " :" + result1.Message);
                        }
                        request.IsCommonRequest = false;
                        entityOptionsUser = null;
                        resulttokenUserTenant = null;
                        result1 = null;
                    }

                    // The shared request now points at the current tenant, and it stays that way
                    // until the next iteration replaces it or the method restores it.
                    request.Identity.TenantId = ellanoTenantMapping.tenantIds[i];

                    if (status == ResponseStatus.Success)
                    {
                        // Each tenant's script runs in its own named transaction.
                        using (var transaction = await request.BeginTransactionAsync("EmployeeChildTenantMapping"))
                        {
                            try
                            {
                                var dbEmployee = await _repository.GetConnectionAsync(request);
                                var result6 = await _dbContext.ExecuteAsync(dbEmployee, qry, InstructionType.Text);
                                // Commit, like rollback below, happens only when StartedLocal is
                                // set on the transaction.
                                if (transaction.StartedLocal)
                                    await request.CommitTransactionAsync("EmployeeChildTenantMapping");
                                dbEmployee = null;
                            }
                            catch (Exception ex)

                            {
                                if (transaction.StartedLocal)
                                    await request.RollbackTransactionAsync("EmployeeChildTenantMapping");
                                errormessage.Add("Error for tenant -" + ellanoTenantMapping.tenantIds[i] + " :" + ex.Message);
                                request.IsCommonRequest = true;
                                // When the script fails, the link row for this ellanoid and tenant
                                // is deleted from the common table, with quotes doubled as above.
                                // This also removes a row that existed before this call.
                                var strQry = "DELETE FROM ellanocommon_usertenants WHERE ellanoid='" + ellanoTenantMapping.EllanoId.Replace("'", "''") + "' and tenantid=" + ellanoTenantMapping.tenantIds[i].ToString();
                                var dbconn = _repository.GetConnection(request);
                                await _dbContext.ExecuteAsync(dbconn, strQry, InstructionType.Text);
                                strQry = null;
                                dbconn = null;
                                request.IsCommonRequest = false;
                            }
                        }
                    }
                }
                catch (Exception ex)

                {
                    // Any exception outside the script block, such as one from SaveAsync, restores
                    // the caller's tenant and the common flag before it is rethrown, which ends
                    // the loop.
                    request.Identity.TenantId = tempTenantId;
                    request.IsCommonRequest = false;
                    throw ex;
                }
            }
            request.Identity.TenantId = tempTenantId;
            if (errormessage.Count > 0)
            {
                message = string.Join(",", errormessage);
                // Messages are joined with commas and every comma then becomes a newline, so
                // commas inside a message also turn into line breaks.
                message = message.Replace(",", "\n");
                // A single tenant error yields Status Error with the text in both Result and
                // Message, even if other tenants succeeded.
                return new ActionResponse() { Result = message, Message = message, Status = ResponseStatus.Error };
            }
            else
            {
                return ActionResponse.CreateSuccessResponse("Mapping successful");
            }
        }
    }
}
