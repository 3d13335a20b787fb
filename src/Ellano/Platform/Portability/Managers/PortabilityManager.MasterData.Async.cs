/*
 * Imports a portability file into the caller's tenant and then replays the parsed rows into
 * connected child tenants. _ImportConnectedTenantsAsync works out the target tenant ids and loads
 * the provider and its connected forms. It calls ReadImportDataAsync to turn the file into a
 * DataTable plus a saved import record, then runs ImportAsync for the parent. For each child
 * tenant, it saves every row's forms under an admin identity inside a per-row transaction, writing
 * data API logs and finally updating the import entity. ReadImportDataAsync branches on the
 * provider's execution type and returns table data only for type 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Objects;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Providers;
using ImportRow = Ellano.Platform.Portability.Providers.ImportRow;
using PortabilityProvider = Ellano.Platform.Portability.Infos.PortabilityProvider;
using ConnectedForm = Ellano.Platform.Portability.Infos.ConnectedForm;
using Query = Ellano.Platform.Portability.Providers.Query;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.Portability.Managers
{
	internal partial class PortabilityManager
	{

		public async Task<ActionResponse<List<string>>> _ImportConnectedTenantsAsync(ActionRequest request, long PortabilityId, string TenantIds, bool IsAllTenants, Core.Helpers.Files.Infos.File FilePath)
		{
			
			// Both target paths fill this list with child tenant ids, so an empty list means
			// nothing is imported and the method still returns success.
			List<long> connectedTenantIds = new List<long>();
			SelectResponse<List<ConnectedTenant>> connectedTenants = new SelectResponse<List<ConnectedTenant>>();
			SelectRequest srequest = SelectRequest.FromRequest(request);
			Forms.Managers.IFormManager _formManager = Dependency.DependencyConfig.Resolve<Forms.Managers.IFormManager>();
			Platform.DataSources.Managers.IDataApiManager _dataApiManager = Dependency.DependencyConfig.Resolve<Platform.DataSources.Managers.IDataApiManager>();
			Platform.Common.Managers.ICommonManager _commonManager = Dependency.DependencyConfig.Resolve<Platform.Common.Managers.ICommonManager>();
			Platform.Common.Managers.IUserManager _userManager = Dependency.DependencyConfig.Resolve<Platform.Common.Managers.IUserManager>();
			string tenantName = string.Empty;
			int errorCount = 0;
			string Error = "";
			bool isException = false;
			if (IsAllTenants == true)
			{
				// The connected-tenant lookup runs under a new identity built from an empty string
				// and zero, not the caller's identity. The parent tenant id is passed explicitly
				// instead.
				var newidentity = new Security.Principal.AppIdentity("", 0);
				var arequest = new ActionRequest { Identity = newidentity };
				var cmnSrequest = SelectRequest.FromRequest(arequest);
				connectedTenants = await _commonManager.GetConnectedTenantsAsync(cmnSrequest, request.Identity.TenantId);
				connectedTenantIds = connectedTenants.Result.Select(a => a.ChildTenantId).ToList();
			}
			else
			{
				if (!string.IsNullOrEmpty(TenantIds))
				{
					var childIdentity = new Security.Principal.AppIdentity("", 0);
					var childRequest = new ActionRequest { Identity = childIdentity };
					var childSrequest = SelectRequest.FromRequest(childRequest);
					SelectResponse<List<ConnectedTenant>> childTenants = await _commonManager.GetConnectedTenantsAsync(childSrequest, request.Identity.TenantId);
					HashSet<long> childTenantIds = new HashSet<long>((childTenants.Result ?? new List<ConnectedTenant>()).Select(a => a.ChildTenantId));
					// Requested ids that are not children of the caller are dropped, for example
					// "5,7,9" with children {5,9} gives [5,9]. A non-numeric entry makes
					// long.Parse throw.
					connectedTenantIds = TenantIds.Split(',').Select(long.Parse).Where(childTenantIds.Contains).ToList();
				}
			}
			if (connectedTenantIds.Count > 0)
			{
				string versionGuid = string.Empty;
				long importId = 0;
				List<ImportRow> formImports = new List<ImportRow>();
				SelectResponse<PortabilityProvider> portabilityInfoRes = await GetPortabilityProviderAsync(srequest, PortabilityId);
				PortabilityProvider portabilityInfo = portabilityInfoRes.Result;
				SelectResponse<List<ConnectedForm>> connectedFormsRes = await GetConnectedFormsAsync(srequest, PortabilityId);
				List<ConnectedForm> connectedForms = connectedFormsRes.Result;
				if (connectedForms.Count > 0)
				{
					bool isParentTenant = true;
					// A null DataTable is passed so the data is read from FilePath.
					ActionResponse<ImportMaster> readImport = await ReadImportDataAsync(request, portabilityInfo, FilePath, null);
					if (readImport.Status == ResponseStatus.Error)
					{
						return ActionResponse<List<string>>.CreateErrorResponse("417", readImport.Message);
					}
					// The flat-table execution type returns success with a null Result, so
					// formImports stays empty and the child-tenant loop is skipped.
					if (readImport.Result != null)
					{
						ImportMaster buildImport = await BuildImportAsync(request, PortabilityId);
						if (buildImport != null)
						{
							versionGuid = readImport.Result.Import.VersionGuid;
							importId = readImport.Result.Import.ImportId;
							Requests.ImportMaster importMaster = new Requests.ImportMaster { ExcelData = readImport.Result.ExcelData, Import = readImport.Result.Import, FormProperties = buildImport.FormProperties, ImportColumns = buildImport.ImportColumns, ConnectedForms = buildImport.ConnectedForms };
							formImports = await ImportAsync(request, importMaster, isParentTenant);
						}
					}
				}
				else
				{
					return ActionResponse<List<string>>.CreateErrorResponse("417", "Connected Forms are empty");
				}
				int totalChildErrorCount = 0;
				// ImportAsync's list ends with a trailer entry holding the ImportId, which is
				// later used to load the import entity.
				if (formImports.Count > 0)
				{
					foreach (var id in connectedTenantIds)
					{
						// connectedTenants is filled only in the all-tenants path; in the
						// explicit-ids path each tenant name is fetched individually.
						if (connectedTenants.Result != null && connectedTenants.Result.Count > 0)
						{
							var tenantInfo = connectedTenants.Result.Where(x => x.TenantId == id).ToList().FirstOrDefault();
							tenantName = tenantInfo.TenantName;
						}
						else
						{
							try
							{
								var tenantInfo = await _commonManager.GetTenantAsync(srequest, id);
								tenantName = tenantInfo.Result.TenantName;
							}
							catch (Exception)
							{
								throw;
							}
						}

						Platform.DataSources.Requests.DataApiLog dataApiLogReq = new Platform.DataSources.Requests.DataApiLog();
						// Child rows are saved as an admin of the child tenant. A null identity is
						// logged as a failed master log entry, and the tenant is skipped.
						Security.Principal.AppIdentity identity = await _userManager.GenerateAdminAuthenticationAsync(id);
						bool isError = false;
						if (identity == null)
						{
							dataApiLogReq.StatusCode = (int)ResponseStatus.Failed;
							dataApiLogReq.ExceptionMessage = tenantName + " - Tenant Not Found";
							isError = true;
						}
						else
						{
							dataApiLogReq.StatusCode = (int)ResponseStatus.Success;
						}
						string dataApiLogid = string.Empty;
						dataApiLogReq.RefId = importId;
						dataApiLogReq.RefGuid = versionGuid;
						dataApiLogReq.ApiTypeId = 3;
						dataApiLogReq.ApiName = portabilityInfo.PortabilityProviderName;
						dataApiLogReq.IsNew = true;
						dataApiLogReq.TotalCount = formImports.Count;
						dataApiLogReq.RefColumnName1 = "Import Status for Child Tenant";
						dataApiLogReq.RefColumnValue1 = Portability.Enums.ImportStatus.Running.ToString();
						dataApiLogReq.RefColumnName2 = "Tenant Name";
						dataApiLogReq.RefColumnValue2 = tenantName;
						dataApiLogReq.RefColumnName3 = "ChildTenant";
						dataApiLogReq.RefColumnValue3 = "true";
						// The master log entry is created before the skip check, so even a missing
						// tenant gets a log. Its id is reused by the per-row item logs and by the
						// final update.
						ActionResponse dataApiLogResult = await _dataApiManager.SaveDataApiLogAsync(request, dataApiLogReq);
						if (dataApiLogResult.Status == ResponseStatus.Success)
						{
							if (dataApiLogResult.Result != null)
								dataApiLogid = dataApiLogResult.Result.ToString();
						}

						if (isError == true)
						{
							continue;
						}
						var areq = new ActionRequest { Identity = identity };

						var sreq = SelectRequest.FromRequest(areq);
						// The form id cache is rebuilt for each tenant because GetFormAsync runs
						// under that tenant's identity.
						Dictionary<string, long> formIds = new Dictionary<string, long>();
						bool IsExist = false;

						if (formImports.Count > 0)
						{
							// The last entry of formImports carries only the ImportId, not a row.
							for (int x = 0; x < formImports.Count - 1; x++)
							{
								// errorCount is declared outside the tenant loop, so it and
								// totalChildErrorCount are running totals across all tenants, not
								// per tenant.
								IsExist = false;
								isException = false;
								// Every row gets its own transaction, so one failing row does not
								// undo the others. Commit and rollback happen only when this call
								// started the transaction.
								using (var requestTrans = await areq.BeginTransactionAsync())
								{
									// A new log object per row keeps error fields from one row out
									// of the next.
									dataApiLogReq = new Platform.DataSources.Requests.DataApiLog();
									try
									{
										long formid = 0;
										int rowId = formImports[x].RowId;
										
										for (int j = 0; j < formImports[x].FormsData.Count; j++)
										{
											IsExist = false;
											var formData = formImports[x].FormsData[j];
											string formUniqueId = formData.FormUniqueId;
											if (formIds.ContainsKey(formUniqueId))
											{
												formid = formIds[formUniqueId];
											}
											else
											{
												var formInfo = await _formManager.GetFormAsync(sreq, formUniqueId);
												if (formInfo.Result != null)
												{
													formid = formInfo.Result.FormId;
													formIds.Add(formUniqueId, formid);
												}
												else
												{
													// A form missing in the child tenant throws, and the
													// catch below rolls back the whole row.
													throw new InvalidOperationException("Form " + formUniqueId + " not found");
												}
											}
											// Each query checks whether the record already exists.
											// On a match for the row's last form, the found
											// primary key is written into the body so the save
											// targets that record. On a match for an earlier form,
											// that form is skipped. With no match, the key is set
											// to 0. For example, in a two-form row where both
											// match, form 0 is not saved and form 1 is saved with
											// the found key.
											if (formData.Queries.Count > 0)
											{
												foreach (Query query in formData.Queries)
												{
													var res = await base.GetDataTableAsync(sreq, query.QueryString, query.Parameters);
													if (res != null)
													{
														if (res.Rows.Count != 0)
														{
															if ((j + 1) == formImports[x].FormsData.Count)
															{
																object val = res.Rows[0][query.PrimaryKeyColumn];
																((IDictionary<string, object>)formData.Body)[query.PrimaryKeyColumn] = val;
															}
															else
															{
																IsExist = true;
																// The break leaves only the query loop; the continue
																// below then skips saving this form.
																break;
															}
														}
														else
															((IDictionary<string, object>)formData.Body)[query.PrimaryKeyColumn] = 0;
													}
													else
													{
														((IDictionary<string, object>)formData.Body)[query.PrimaryKeyColumn] = 0;
													}
												}
											}

											if (IsExist == true)
											{
												continue;
											}
											else
											{
												IDictionary<string, object> expObj = formData.Body;
												// A versionguid value is moved to remoteid. Add
												// throws if the body already has remoteid, which
												// sends the row to the catch.
												if (expObj.ContainsKey("versionguid"))
												{
													object remoteId = expObj["versionguid"];
													expObj.Add("remoteid", remoteId);
													expObj.Remove("versionguid");
												}

												// Saved with the child identity's request, so the
												// record lands in the child tenant.
												ActionResponse formResult = await _formManager.SaveDynFormAsync(areq, formid, formData.Body);
												if (formResult.Status == ResponseStatus.Error)
												{
													errorCount++;
													totalChildErrorCount = errorCount;
													isException = true;
													Error = tenantName + " - RowId " + (formImports[x].RowId + 1) + " --" + formResult.Message;
													dataApiLogReq.StatusCode = (int)ResponseStatus.Failed;
													dataApiLogReq.ErrorCount = errorCount;
													dataApiLogReq.DataApiLogId = dataApiLogid;
													dataApiLogReq.RefColumnValue1 = Portability.Enums.ImportStatus.Failed.ToString();
													// formImports.Count includes the trailer entry, so
													// 10 rows plus trailer with 2 errors gives 9.
													dataApiLogReq.SuccessCount = formImports.Count - errorCount;
													if (requestTrans.StartedLocal)
														await areq.RollbackTransactionAsync();
													// A failed save stops the remaining forms of this
													// row after the rollback.
													break;
												}
											}

										}
										if (requestTrans.StartedLocal)
											await areq.CommitTransactionAsync();
									}
									catch (Exception ex)
									{
										if (requestTrans.StartedLocal)
											await areq.RollbackTransactionAsync();
										errorCount++;
										totalChildErrorCount = errorCount;
										var importEntity = new ImportEntity();
										importEntity.__IsNewEntity = false;
										importEntity = await _repository.GetAsync<ImportEntity>(srequest, formImports[formImports.Count - 1].ImportId);

										importEntity.ImportStatusId = (int)Portability.Enums.ImportStatus.Passed;
										importEntity.ChildTenantsErrorCount = totalChildErrorCount;
										var _importResult = await _repository.SaveAsync(request, importEntity);
										isException = true;
										// The inner exception's message is preferred when one
										// exists.
										string exception = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
										Error = tenantName + " - RowId " + (formImports[x].RowId + 1) + " - " + exception;
										dataApiLogReq.ErrorCount = errorCount;
										dataApiLogReq.TenantName = tenantName;
										dataApiLogReq.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
										dataApiLogReq.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
										dataApiLogReq.StatusCode = (int)ResponseStatus.Failed;
										// Moves on to the next row; the finally block still writes
										// the item log.
										continue;

									}
									finally
									{
										// Rows that failed either by an error response or by an
										// exception get an item log linked to the master log id.
										// The log carries the child tenant id from areq.
										if (isException == true)
										{
											dataApiLogReq.DataApiLogId = dataApiLogid;
											dataApiLogReq.RefGuid = versionGuid;
											dataApiLogReq.RefId = importId;
											dataApiLogReq.ApiName = "Portability - " + portabilityInfo.PortabilityProviderName;
											dataApiLogReq.ExceptionMessage = Error;
											dataApiLogReq.ApiTypeId = 3;
											dataApiLogReq.RefColumnName1 = "TenantId";
											dataApiLogReq.RefColumnValue1 = areq.Identity.TenantId.ToString();
											dataApiLogReq.RefColumnName2 = "Tenant Name";
											dataApiLogReq.RefColumnValue2 = tenantName;
											dataApiLogReq.RefColumnName3 = "ChildTenant";
											dataApiLogReq.RefColumnValue3 = "true";
											dataApiLogReq.ErrorCount = errorCount;
											dataApiLogReq.TenantName = tenantName;
											ActionResponse logResult = await _dataApiManager.SaveApiLogItemAsync(request, dataApiLogReq);
										}
									}
								}
							}

							// The master log is updated through the last row's log object. It is
							// marked Passed even when rows failed, and the error count sits
							// alongside.
							dataApiLogReq.ErrorCount = errorCount;
							dataApiLogReq.DataApiLogId = dataApiLogid;
							dataApiLogReq.RefColumnName1 = "Import Status for Child Tenant";
							dataApiLogReq.RefColumnValue1 = Portability.Enums.ImportStatus.Passed.ToString();
							dataApiLogReq.RefColumnName2 = "Tenant Name";
							dataApiLogReq.RefColumnValue2 = tenantName;
							// Math.Abs keeps the count non-negative when the cumulative errorCount
							// across tenants exceeds this tenant's entry count.
							dataApiLogReq.SuccessCount = Math.Abs(formImports.Count - errorCount);
							dataApiLogResult = await _dataApiManager.UpdateDataApiLogAsync(request, dataApiLogReq);
						}
					}
					// After all tenants, the parent import is marked Passed and given the total
					// child error count.
					int count = formImports.Count;
					var portabilityImportEntity = new ImportEntity();
					portabilityImportEntity.__IsNewEntity = false;
					portabilityImportEntity = await _repository.GetAsync<ImportEntity>(srequest, formImports[count - 1].ImportId);

					portabilityImportEntity.ImportStatusId = (int)Portability.Enums.ImportStatus.Passed;
					portabilityImportEntity.ChildTenantsErrorCount = totalChildErrorCount;
					var _portabilityImportResult = await _repository.SaveAsync(request, portabilityImportEntity);
				}
			}
			// Per-tenant and per-row failures surface only in logs and the import entity; the
			// caller always gets success with no result here.
			return ActionResponse<List<string>>.CreateSuccessResponse("Success",null);
		}

		public async Task<ActionResponse<ImportMaster>> ReadImportDataAsync(ActionRequest request, PortabilityProvider PortabilityInfo, Core.Helpers.Files.Infos.File FilePath, System.Data.DataTable dt)
		{
			ImportMaster result = new ImportMaster();
			// A null FilePath leaves both paths null in the import record.
			string Pathoffile = FilePath?.FullName;

			SelectRequest srequest = SelectRequest.FromRequest(request);
			Core.Helpers.IFileHelper _fileHelper = Dependency.DependencyConfig.Resolve<Core.Helpers.IFileHelper>();
			// The import record starts as Running and stores the file's directory and full path.
			Requests.Import importReq = new Requests.Import { PortabilityProviderId = PortabilityInfo.PortabilityProviderId, ImportFilePath = FilePath?.DirectoryName, ActualPath = Pathoffile, ImportStatusId = (int)Portability.Enums.ImportStatus.Running };

			// Execution type 4 pushes the file into the provider's flat table and saves the import
			// record with the count that call returns. It returns success with a null Result, so
			// callers get no table data.
			if (PortabilityInfo.ExecutionTypeId == 4)
			{
				ActionResponse res = await ImportFlatTableDataAsync(request, PortabilityInfo, Pathoffile);
				if (res.Status == ResponseStatus.Error)
				{
					return ActionResponse<ImportMaster>.CreateErrorResponse("417", res.Message);
				}
				// The flat-table call's Result is read back as text and parsed as the imported row
				// count.
				importReq.ImportedCount = Convert.ToInt32(res.Result.ToString());
				ActionResponse<Import> importRes = await SaveImportAsync(request, importReq);
				if (importRes.Status == ResponseStatus.Error)
				{
					return ActionResponse<ImportMaster>.CreateErrorResponse("417", "Import Data Saving Failed");
				}
				return ActionResponse<ImportMaster>.CreateSuccessResponse("Data uploaded to Flattable - '" + PortabilityInfo.FlatTableName + "'. You will get notification once data imported", null);

			}
			else
			{
				if (PortabilityInfo.ExecutionTypeId == 3)
				{
					// A DataTable passed by the caller bypasses file reading entirely.
					if (FilePath != null && dt==null)
					{
						if (FilePath.Exists == true)
						{
							Core.Helpers.Files.Infos.File fileInfo = await _fileHelper.GetFileInfoAsync(FilePath.FileType);
							// Excel files are rejected before any parsing.
							if (fileInfo.FileType == ".xls" || fileInfo.FileType == ".xlsx")
							{
								return ActionResponse<ImportMaster>.CreateErrorResponse("417", ".xls format is not supported,Please import CSV file");
							}

							// Only CSV and XML are parsed, case-insensitively. Any other extension
							// leaves dt null and ends in the "No data found" error.
							if (string.Equals(Path.GetExtension(Pathoffile), ".csv", StringComparison.OrdinalIgnoreCase))
							{
								dt = await Core.Helpers.ExcelHelper.ConvertCSVtoDataTableAsync(Pathoffile);
							}
							else if (string.Equals(Path.GetExtension(Pathoffile), ".xml", StringComparison.OrdinalIgnoreCase))
							{
								dt = await Core.Helpers.ExcelHelper.XmlToDataTableAsync(Pathoffile);
							}
						}
						else
						{
							return ActionResponse<ImportMaster>.CreateErrorResponse("417", "Import file is empty or no file is selected for uploading");
						}
					}
					// The import record is saved only when there is at least one row, with
					// ImportedCount set to the row count.
					if (dt != null && dt.Rows.Count != 0)
					{
						importReq.ImportedCount = Convert.ToInt32(dt.Rows.Count);

						ActionResponse<Import> importRes = await SaveImportAsync(request, importReq);
						if (importRes.Status == ResponseStatus.Error)
						{
							return ActionResponse<ImportMaster>.CreateErrorResponse("417", "Import Data Saving Failed");
						}
						// The returned master pairs the parsed table with the saved import, whose
						// VersionGuid and ImportId the caller uses.
						result.ExcelData = dt;
						result.Import = importRes.Result;
						return ActionResponse<ImportMaster>.CreateSuccessResponse("Success", result);
					}
					else
					{
						return ActionResponse<ImportMaster>.CreateErrorResponse("417", "No data found");
					}

				}
				// Any execution type other than 3 or 4 is rejected.
				return ActionResponse<ImportMaster>.CreateErrorResponse("417", "Missing Execution type");
			}
		}
	}
}
