/*
 * Runs tenant setup and refresh stored procedures through the shared repository. Each multi-step
 * operation opens a transaction on the request and commits or rolls back only when that
 * transaction was started locally, so an enclosing caller's transaction is left to its owner. Any
 * exception is turned into an error ActionResponse instead of being rethrown. Procedure results
 * are not inspected, so success depends only on no call throwing.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Core;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Security.Principal;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Entities;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Common.Requests;
using ConnectedTenant = Ellano.Platform.Common.Infos.ConnectedTenant;

namespace Ellano.Platform.Common.Managers
{
	internal partial class CommonManager
	{
		/// <summary>
		/// Refreshes document types first, then their relations, in one transaction so a failure in
		/// the second call rolls back the first.
		/// </summary>
		public async Task<ActionResponse> Proc_DocTypeRefreshAsync(ActionRequest request, long TenantId)
		{
			var transaction = await request.BeginTransactionAsync();
			
			try
			{
                AppIdentity currentIdentity = request.Identity;
                List<Parameter> objlistparam;
				
                string spName = "sp_doctypesrefresh";
				objlistparam = new List<Parameter>();
				objlistparam.Add(new Parameter("p_tablename", ""));


				// An empty p_tablename is passed.
				var o = await _repository.ExecuteProcedureAsync(request, spName, objlistparam);

				spName = "sp_doctyperelationsrefresh";
				var objresult = await _repository.ExecuteProcedureAsync(request, spName);
				
				// StartedLocal is false when the request already carried a transaction, and then
				// the outer owner commits.
				if (transaction.StartedLocal)
					await request.CommitTransactionAsync();

				return ActionResponse.CreateSuccessResponse("DocType Refresh Success");
			}
			catch (Exception ex)
			{
				if (transaction.StartedLocal)
					await request.RollbackTransactionAsync();
				// The error code combines the class name, this method's name and the exception
				// message.
				return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
			}
			finally
			{
				// Disposal runs on both the success and the failure path, after commit or
				// rollback.
				if (transaction != null)
					transaction.Dispose();
			}
		}

		/// <summary>
		/// Runs the default-data procedure for the tenant taken from the request identity, without
		/// opening a transaction, and returns the repository's response unchanged.
		/// </summary>
		public async Task<ActionResponse> SaveDefaultDataAsync(ActionRequest request, Requests.RegisterTenantUser userObj)
		{
			try
			{
				var objlistparam = new List<Parameter>();
				objlistparam.Add(new Parameter("p_tenantid", request.Identity.TenantId));
				return await _repository.ExecuteProcedureAsync(request, "proc_defaultdata", objlistparam);
			}
			catch (Exception ex)
			{
				return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
			}
		}

		public async Task<ActionResponse> Proc_TemplateDbInsertsAsync(ActionRequest request, Requests.User obj)
		{
			// The same request-scoped transaction covers all four procedures below, so partial
			// tenant setup is rolled back together.
			var transaction = await request.BeginTransactionAsync();
			
			try
			{
                AppIdentity currentIdentity = request.Identity;
                List<Parameter> objlistparam;
				
                string spName = "proc_templatedbinserts";
				objlistparam = new List<Parameter>();
				objlistparam.Add(new Parameter("p_tenantid", obj.TenantId));
				objlistparam.Add(new Parameter("p_tenantname", obj.TenantName));
				// ShortCode must convert to an integer; for example, a non-numeric value throws
				// before any procedure runs and yields an error response.
				objlistparam.Add(new Parameter("p_shortcode", Convert.ToInt32(obj.ShortCode)));
				objlistparam.Add(new Parameter("p_ellanoid", obj.UserName));
				objlistparam.Add(new Parameter("p_phone", obj.ContactNumber));
				objlistparam.Add(new Parameter("p_email", obj.Email));
				objlistparam.Add(new Parameter("p_contactname", obj.FirstName));
				objlistparam.Add(new Parameter("p_anonymoususerid", obj.AnonymousUserId));

				var o = await _repository.ExecuteProcedureAsync(request, spName, objlistparam);

				// Default data is seeded for the same tenant only after the template inserts
				// succeed.
				spName = "proc_defaultdata";
				objlistparam = new List<Parameter>();
				objlistparam.Add(new Parameter("p_tenantid", obj.TenantId));

				var orst = await _repository.ExecuteProcedureAsync(request, spName, objlistparam);

	            // The two seeding procedures take no parameters and run last, in this order.
	            spName = "Proc_SeedIdentity";
				var objresult = await _repository.ExecuteProcedureAsync(request, spName);

				spName = "Proc_SeedIdentity_New";
				objresult = await _repository.ExecuteProcedureAsync(request, spName);
				
				if (transaction.StartedLocal)
					await request.CommitTransactionAsync();

				return ActionResponse.CreateSuccessResponse("Data Saved Successfully");
			}
			catch (Exception ex)
			{
				if (transaction.StartedLocal)
					await request.RollbackTransactionAsync();
				return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
			}
			finally
			{
				if (transaction != null)
					transaction.Dispose();
			}
		}
	}
}
