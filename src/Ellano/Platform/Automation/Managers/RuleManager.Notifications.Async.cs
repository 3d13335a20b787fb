/*
 * Syncs stored recipient-provider records with the loaded types that implement IRecipientProvider,
 * all inside one request transaction. For each such type it creates an instance, looks up any
 * existing record by the provider's system name, and looks up the linked report by the provider's
 * report key. A provider with no record yet also gets a Text column added to the action-recipients
 * table. New and existing records then take the provider's names, assembly, report id and columns,
 * and are saved. Any exception rolls back a locally started transaction and returns an error
 * response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Managers
{
	internal partial class RuleManager
	{
		public async Task<ActionResponse> RefreshRecipientProvidersAsync(ActionRequest request)
		{
			// Commit and rollback happen here only when this call opened the transaction
			// (StartedLocal); a transaction opened by an outer caller is left to that caller.
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				try
				{
					SelectRequest srequest = SelectRequest.FromRequest(request);
					IReflectionHelper helper = _reflectionHelper;
					IEnumerable<Type> RecipientProviders = helper.FindClassesOfType<IRecipientProvider>(false);
					IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
					foreach (var recipient in RecipientProviders)
					{
						// Passing true lets Activator use a non-public parameterless constructor
						// as well as a public one.
						IRecipientProvider provider = (IRecipientProvider)Activator.CreateInstance(recipient, true);
						RecipientProviderEntity entity = new RecipientProviderEntity();
						// The name lookup gets its own request built from the action request, so
						// the filter it sets is not left on srequest, which the report lookup and
						// the other calls reuse.
						SelectResponse<RecipientProvider> recipientInfo = await _GetRecipientProviderAsync(SelectRequest.FromRequest(request), provider.SystemName.ToString());
						SelectResponse<Report> reportinfo = await _reportManager.GetReportAsync(srequest, provider.ReportUniqueKey.ToString());
						if (recipientInfo.Result == null)
						{
							string tablename = "ellanoautomation_actionrecipients";
							string datatype = "Text";
							string altertableQry = "ALTER TABLE " + tablename + " add  " + provider.ColumnName + "  " + datatype;
							// The ALTER TABLE text runs only when the column name is non-empty and
							// every character is a letter, digit or underscore; "Owner_Id" runs,
							// while "Owner Id" gives result 0 and no query.
							bool isValidColumn = !string.IsNullOrEmpty(provider.ColumnName) && provider.ColumnName.All(c => char.IsLetterOrDigit(c) || c == '_');
							int result = isValidColumn ? await this.ExecuteAsync(srequest, altertableQry) : 0;
							// ColumnName is recorded only when ExecuteAsync returns -1; with
							// result 0 or any other value the record is still created, without a
							// column name.
							if (result == -1)
							{
								entity.ColumnName = provider.ColumnName;
							}
							entity.SystemName = provider.SystemName.ToString();
							entity.__IsNewEntity = true;
						}
						else
						{
							// An existing record is reloaded by its stored id, so the assignments
							// below overwrite its fields before it is saved again.
							entity = await _repository.GetAsync<RecipientProviderEntity>(srequest, recipientInfo.Result.RecipientProviderId);
						}
						entity.RecipientName = provider.RecipientName;
						entity.AssemblyName = provider.GetType().AssemblyQualifiedName;
						entity.ReportId = reportinfo.Result.ReportId;
						entity.DisplayName = provider.DisplayName;
						entity.IdColumn = provider.IdColumn;
						entity.ValueColumn = provider.ValueColumn;
						ActionResponse<RecipientProviderEntity> subresult = await _repository.SaveAsync<RecipientProviderEntity>(request, entity);
						entity = subresult.Result;
					}
					// The commit comes after the loop, so in a local transaction a failure on any
					// provider also discards the saves made for earlier providers.
					if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				}
				catch (Exception ex)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse.CreateErrorResponse("1", ex.Message);
				}
			}
			return ActionResponse.CreateSuccessResponse("RecipientProviders successfully refreshed", null);
		}

		private async Task<SelectResponse<RecipientProvider>> _GetRecipientProviderAsync(SelectRequest request, string SystemName)
		{
			Exp filter = Exp.Eq(RecipientProvider.Property.SystemName.ToString(), SystemName);
			// Any filter already on the request is ANDed with the system-name match; with no prior
			// filter the match stands alone.
			filter = (request.Filter() == null) ? filter : request.Filter() & filter;
			return await this.GetSingleAsync<RecipientProvider>(request.Filter(filter));
		}

		private async Task<SelectResponse<RecipientProvider>> _GetRecipientProviderAsync(SelectRequest request, long RecipientProviderId)
		{
			Exp filter = Exp.Eq(RecipientProvider.Property.RecipientProviderId.ToString(), RecipientProviderId);
			filter = (request.Filter() == null) ? filter : request.Filter() & filter;
			return await this.GetSingleAsync<RecipientProvider>(request.Filter(filter));
		}
	}
}
