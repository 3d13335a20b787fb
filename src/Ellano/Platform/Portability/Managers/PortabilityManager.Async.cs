/*
 * Imports and exports portability data, which means moving rows between CSV or XML files and
 * forms. Export builds a column-only DataTable from the import column settings and writes it to a
 * per-tenant temporary CSV. Import calls from the API, from other code and from the batch
 * master-data run all end in the seven-argument ImportAsync. That method branches on the
 * provider's execution type. Type 4 bulk-copies the file into a flat table. Type 3 parses the
 * file, checks its headers against the same column set used for export, saves an import record,
 * and then imports the rows either as a background task or inline.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Ellano.Configurations;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Providers;
using ImportRow = Ellano.Platform.Portability.Providers.ImportRow;
using ImportColumn = Ellano.Platform.Portability.Infos.ImportColumn;
using Ellano.Platform.Reminders.Managers;
using Ellano.Data.Sql;
using File = Ellano.Core.Helpers.Files.Infos.File;

namespace Ellano.Platform.Portability.Managers
{
	internal partial class PortabilityManager
	{

		#region METHODS

		#region PRIVATE METHODS

		/// <summary>
		/// Collects, for each connected form in Index order, its form properties and import columns
		/// keyed by form id, and does the same for each child subform. Only the top-level
		/// dictionaries and the ordered form list go into the returned ImportMaster.
		/// </summary>
		private async Task<ImportMaster> BuildImportAsync(ActionRequest request, long PortabilityId)
		{
			var srequest = SelectRequest.FromRequest(request);
			var _formManager = Dependency.DependencyConfig.Resolve<IFormManager>();
			var _doctypeManager = Dependency.DependencyConfig.Resolve<IDocTypeManager>();
			var connectedForms = await GetConnectedFormsAsync(srequest, PortabilityId);

			var forms = connectedForms.Result.OrderBy(a => a.Index).ToList();

			var formCount = connectedForms.Result.Count;

			DataSources.Requests.DataApiLog dataApiLogReq = new DataSources.Requests.DataApiLog();
			Dictionary<long, List<ImportColumn>> importDict = new();
			Dictionary<long, List<ImportColumn>> subformimportDict = new();
			Dictionary<long, List<FormProperty>> propDict = new();
			Dictionary<long, List<FormProperty>> subformPropDict = new();
			Dictionary<long, List<long>> subformIdDict = new();
			foreach (var form in forms)
			{


				var formId = form.FormId;


				// Dictionary.Add throws if the same FormId comes back twice from the connected
				// forms.
				var formPropertiesRes = await _formManager.GetFormPropertyByFormIdAsync(srequest, formId);
				propDict.Add(formId, formPropertiesRes.Result);

				var formImportColumnsRes = await GetImportColumnsAsync(srequest, PortabilityId, formId);
				importDict.Add(formId, formImportColumnsRes.Result);
				var formInfo = await _formManager.GetFormAsync(srequest, formId);

				var docTypeId = formInfo.Result.DocTypeId;

				var subforms = await _formManager.GetSubFormsByParentAsync(srequest, formId);

				if (subforms.Result.Count != 0)
				{
					List<long> subformIds = new();
					foreach (var subform in subforms.Result)
					{
						// Subform entries are keyed by ChildFormId alone, so a child listed under
						// two parents makes Add throw on the second parent.
						var fp = await _formManager.GetFormPropertyByFormIdAsync(srequest, subform.ChildFormId);
						subformPropDict.Add(subform.ChildFormId, fp.Result);
						var subformImportColumnsRes = await GetImportColumnsAsync(srequest, PortabilityId, subform.ChildFormId);
						subformimportDict.Add(subform.ChildFormId, subformImportColumnsRes.Result);
						subformIds.Add(subform.ChildFormId);
					}
					subformIdDict.Add(formId, subformIds);
				}

			}

			ImportMaster importMaster = new()
			{
				FormProperties = propDict,
				ConnectedForms = forms,
				ImportColumns = importDict,
			};

			return importMaster;
		}

		private async Task<List<ImportRow>> ImportAsync(ActionRequest request, Requests.ImportMaster obj)
		{
			return await ImportAsync(request, obj, false);
		}
		#endregion PRIVATE METHODS

		#region PUBLIC METHODS

		[SelectMethod(
			MethodName = "export",
			ModuleName = "portability",
			PackageName = "ellano",
			UniqueName = "ellano_platform_portability_export",
			ApiName = "export excel",
			AppName = "platform",
			Description = "export excel",
			HasIdValue = true)]
		public async Task<SelectResponse<File>> ExportAsync(SelectRequest srequest, long Id)
		{
			var _fileHelper = Dependency.DependencyConfig.Resolve<IFileHelper>();
			// The provider is looked up only to name the downloaded file after it.
			var pInfo = await GetPortabilityProviderAsync(srequest, Id);
			var dt = await _ImportColumnsAsync(srequest, Id);
			// A new GUID folder under the tenant's temp path keeps concurrent exports from writing
			// to the same location.
			var folderPath = $"_files/temp/{srequest.Identity.TenantId}/{Guid.NewGuid()}";
			var exportFileRes = await ExcelHelper.ConvertDataTableToCsvAsync(folderPath, dt, string.Empty);
			var exportFile = exportFileRes.Result;

			var fPath = exportFile;
			var fileInfo = await _fileHelper.GetFileInfoAsync(fPath);

			if (!fileInfo.Exists)
			{
				return SelectResponse<Core.Helpers.Files.Infos.File>.CreateErrorResponse("Error", "File doesnot Exists");
			}

			// The provider name replaces the generated file name, and only name, data, type and
			// bytes are copied into the returned File.
			fileInfo.FileName = pInfo.Result.PortabilityProviderName;
			var File = new File()
			{
				FileName = fileInfo.FileName,
				FileData = fileInfo.FileData,
				FileType = fileInfo.FileType,
				ByteData = fileInfo.ByteData
			};

			return new SelectResponse<File>
			{
				Result = File
			};
		}

		/// <summary>
		/// Builds the expected header set for a provider as an empty DataTable whose columns are
		/// the header names. The same table serves as the export template and as the header check
		/// during import, so changing it changes both.
		/// </summary>
		private async Task<DataTable> _ImportColumnsAsync(SelectRequest srequest, long Id)
		{
			DataTable dt = new DataTable();
			var importColumns = await GetImportColumnsAsync(srequest, Id);
			// Duplicate names are ignored through the Contains checks, so each header appears once
			// in first-seen order.
			if (importColumns.Result.Count != 0)
			{
				foreach (var item in importColumns.Result)
				{
					if (!string.IsNullOrEmpty(item.CustomJson))
					{
						// Items with CustomJson and a DataTypeId other than 6 or 7 contribute
						// every string value in their JSON object as a header instead of their own
						// ColumnName. For example, {"a":"Code","b":"Name","c":5} yields Code and
						// Name: 5 is a number and is skipped.
						if ((item.DataTypeId != 6) && (item.DataTypeId != 7))
						{
							var customDict = JsonHelper.DeserializeJson(item.CustomJson, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
							foreach (KeyValuePair<string, object> prop in customDict)
							{
								if (!dt.Columns.Contains(prop.Value.ToString()))
								{
									// The cast assumes the deserializer produced System.Text.Json
									// JsonElement values. Empty string values are not added as
									// headers.
									if (((System.Text.Json.JsonElement)prop.Value).ValueKind.ToString() == System.Text.Json.JsonValueKind.String.ToString())
									{
										if (!string.IsNullOrEmpty(prop.Value.ToString()))
											dt.Columns.Add(prop.Value.ToString());
									}
								}
							}
							// Skips the IsDefault check below, so the item's own ColumnName is
							// never added for these JSON-mapped columns.
							continue;
						}
						else
						{
							// For types 6 and 7 the ColumnName is added even when IsDefault is
							// true.
							if (!dt.Columns.Contains(item.ColumnName))
								dt.Columns.Add(item.ColumnName);
						}
					}
					// Plain columns become headers only when they are not marked IsDefault.
					if (!item.IsDefault)
					{
						if (!dt.Columns.Contains(item.ColumnName))
							dt.Columns.Add(item.ColumnName);
					}
				}
			}
			return dt;
		}

		[ActionMethod(
		MethodName = "importallmasterdata",
		ModuleName = "portability",
		PackageName = "ellano",
		UniqueName = "ellano_platform_portability_importallmasterdata",
		ApiName = "Import All MasterData",
		AppName = "platform",
		Description = "To Import All Master Data",
		EnableLog = true)]
		public async Task<ActionResponse> ImportAllMasterDataAsync(ActionRequest request, ExpandoObject obj)
		{
			// Reads the list of providers to import from an XML file and imports each provider's
			// CSV from the folder given in obj["Path"]. Failures are collected rather than
			// stopping the run.
			var srequest = SelectRequest.FromRequest(request);

			List<string> result = new();

			IDictionary<String, Object> dict = obj;

			var xmlPath = ConfigurationRegistry.Configuration["ExportFilePath:MasterDataFilePath"];

			// A missing "Path" key makes the indexer throw before any file is read.
			var exportFilePath = dict["Path"].ToString();

			var path = exportFilePath + "/" + xmlPath;
			List<ImportMasterDataOrder> objList = new();
			var serializer = new XmlSerializer(objList.GetType());
			// An empty file leaves objList empty, so the loop does nothing and the method reports
			// success.
			using (StreamReader sr = new(path))
			{
				//Executes when there is data
				if (sr.BaseStream.Length > 0)
					objList = ((List<ImportMasterDataOrder>)serializer.Deserialize(sr)).OrderBy(o => o.Index).ToList();

				// Providers run in ascending Index order, each inside its own transaction, so one
				// failure does not undo earlier imports.
				foreach (var _obj in objList)
				{
					using (var requestTrans = await request.BeginTransactionAsync())
					{
						try
						{
							ActionResponse<List<String>> importresult;


							var portabilityInfo = await GetPortabilityProviderByNameAsync(srequest, _obj.PortabilityName);
							if (portabilityInfo.Result != null)
							{
								// The CSV is expected beside the XML, named after the provider,
								// for example Customers.csv for a provider named Customers.
								FileInfo appPath = new FileInfo(exportFilePath + "\\\\" + _obj.PortabilityName + ".csv");
								// IsThread is false, so the rows are imported inline within this
								// transaction rather than queued as a background task.
								importresult = await ImportAsync(request, portabilityInfo.Result.PortabilityProviderId, await Dependency.DependencyConfig.Resolve<IFileHelper>().GetFileInfoAsync(appPath.FullName), default, default, default, false);
								// An error response is recorded, but control still reaches the
								// commit below, so whatever that import saved is kept.
								if (importresult.Status == ResponseStatus.Error)
									result.Add(_obj.PortabilityName + " - " + importresult.Message);
							}
							else
								result.Add(_obj.PortabilityName + " - Portability not found");
						}
						catch (Exception ex)
						{
							// Rollback and commit happen only when this call began the transaction
							// itself, which is what StartedLocal reports.
							if (requestTrans.StartedLocal)
								await request.RollbackTransactionAsync();
							result.Add(_obj.PortabilityName + " - " + ex.Message);
							// Skips the commit for a provider whose import threw.
							continue;
						}
						if (requestTrans.StartedLocal)
							await request.CommitTransactionAsync();
					}
				}
			}
			// Any recorded failure turns the whole run into a 417 error that carries every
			// message.
			if (result.Count == 0)
				return ActionResponse.CreateSuccessResponse("Success");
			return ActionResponse.CreateErrorResponse("417", result);
		}

		[ActionMethod(
			MethodName = "import",
			ModuleName = "portability",
			PackageName = "ellano",
			UniqueName = "ellano_platform_portability_import",
			ApiName = "import excel",
			AppName = "platform",
			Description = "import excel",
			ParamName1 = "id",
			ParamName2 = "dateformat",
			EnableLog = false)]
		public async Task<ActionResponse<List<string>>> ImportAsync(ActionRequest request, long PortabilityId, string DateFormat, List<File> FilePath)
		{

			// Sorts the uploaded files by extension. If several .csv files are sent, the last one
			// wins, and any extension other than .csv or .zip rejects the whole request.
			File masterFile = null;
			File imgRarFile = null;
			foreach (var path in FilePath)
			{
				if (path.FileType == ".csv")
					masterFile = path;
				else if (path.FileType == ".zip")
					imgRarFile = path;
				else
					return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
			}

			// With no .csv uploaded, masterFile stays null. For type 3 the main overload then
			// finds no DataTable and returns "No data found".
			return await ImportAsync(request, PortabilityId, masterFile, default, DateFormat, imgRarFile, true);
		}

		/// <summary>
		/// Runs as a background task, because IsThread is true, using a DataTable the caller has
		/// already filled.
		/// </summary>
		public async Task<ActionResponse<List<string>>> ImportAsync(ActionRequest request, long PortabilityId, File FilePath, DataTable dt)
		{
			return await ImportAsync(request, PortabilityId, FilePath, dt, default, default, true);
		}

		public async Task<ActionResponse<List<string>>> ImportAsync(ActionRequest request, long PortabilityId, File FilePath, DataTable dt, string DateFormat)
		{
			return await ImportAsync(request, PortabilityId, FilePath, dt, DateFormat, default, true);
		}

		/// <summary>
		/// Main import path that every overload reaches. A non-null dt takes priority over parsing
		/// FilePath, and IsThread chooses between a background task and an inline run.
		/// </summary>
		public async Task<ActionResponse<List<string>>> ImportAsync(ActionRequest request, long PortabilityId, File FilePath, DataTable dt, string DateFormat, File ImageFilePath, bool IsThread)
		{
			var Pathoffile = FilePath?.FullName;

			var srequest = SelectRequest.FromRequest(request);

			var portabilityInfo = await GetPortabilityProviderAsync(srequest, PortabilityId);

			var connectedForms = await GetConnectedFormsAsync(srequest, PortabilityId);
			// A provider with no connected forms is rejected before the execution type is
			// examined.
			if (connectedForms.Result.Count > 0)
			{
				string importFilePath = Pathoffile;
				var importReq = new Requests.Import()
				{
					PortabilityProviderId = PortabilityId,
					ImportFilePath = importFilePath,
					ActualPath = Pathoffile,
					ImportStatusId = 2
				};

				// Type 4 hands the file path straight to a bulk copy into the flat table and never
				// parses or header-checks the file here.
				if (portabilityInfo.Result.ExecutionTypeId == 4)
				{
					ActionResponse res = await ImportFlatTableDataAsync(request, portabilityInfo.Result, Pathoffile);
					if (res.Status == ResponseStatus.Error)
					{
						return ActionResponse<List<string>>.CreateErrorResponse("417", res.Message);
					}

					// The copy response's Result is parsed as the imported row count, so a
					// non-numeric result makes Convert throw.
					importReq.ImportedCount = Convert.ToInt32(res.Result.ToString());

					var importRes = await SaveImportAsync(request, importReq);

					if (importRes.Status == ResponseStatus.Error)
					{
						return ActionResponse<List<string>>.CreateErrorResponse("417", "Import Data Saving Failed");
					}

					return ActionResponse<List<string>>.CreateSuccessResponse($"Data uploaded to Flattable - '{portabilityInfo.Result.FlatTableName}'. You will get notification once data imported");

				}

				else if (portabilityInfo.Result.ExecutionTypeId == 3)
				{

					// The file is parsed only when no DataTable was supplied. An existing file
					// with any extension other than .xls, .xlsx, .csv or .xml leaves dt null and
					// ends in "No data found".
					if (FilePath != null && dt == null)
					{
						if (FilePath.Exists)
						{
							if (FilePath.FileType == ".xls" || FilePath.FileType == ".xlsx")
							{
								return ActionResponse<List<string>>.CreateErrorResponse("417", ".xls format is not supported,Please import CSV file");
							}
							else if (FilePath.FileType == ".csv")
								dt = await ExcelHelper.ConvertCSVtoDataTableAsync(Pathoffile);
							else if (FilePath.FileType == ".xml")
								dt = await ExcelHelper.XmlToDataTableAsync(Pathoffile);
						}
						else
						{
							return ActionResponse<List<string>>.CreateErrorResponse("417", "Import file is empty or no file is selected for uploading");
						}
					}


					if (dt != null && dt.Rows.Count != 0)
					{
						var iColumns = await _ImportColumnsAsync(srequest, PortabilityId);
						string[] importColumnNames = iColumns.Columns.Cast<DataColumn>()
											 .Select(x => x.ColumnName)
											 .ToArray();
						string[] columnNames = dt.Columns.Cast<DataColumn>()
											 .Select(x => x.ColumnName)
											 .ToArray();

						// Every expected header must appear in the file, while extra file columns
						// are allowed. For example, expected Code and Name against a file with
						// Code and Qty returns "Name - Headers Missing".
						var validateRes = importColumnNames.ToList().Where(x => !columnNames.Contains(x)).ToList();

						if (validateRes.Count > 0)
						{
							return ActionResponse<List<string>>.CreateErrorResponse("417", $"{string.Join(", ", validateRes)} - Headers Missing");
						}

						// The saved count is the number of parsed rows, recorded before any row is
						// imported.
						importReq.ImportedCount = Convert.ToInt32(dt.Rows.Count);

						var importRes = await SaveImportAsync(request, importReq);


						if (importRes.Status == ResponseStatus.Error)
						{
							return ActionResponse<List<string>>.CreateErrorResponse("417", "Import Data Saving Failed");
						}

						// The background task gets a fresh request with the same identity and rule
						// actions disabled. It captures dt and the saved import record and is set
						// to remind on completion, so the caller gets an immediate reply.
						if (IsThread)
						{
							IReminderManager _reminderManager = Dependency.DependencyConfig.Resolve<IReminderManager>();
							var areq = new ActionRequest() { Identity = request.Identity, DisableRuleAction = true };
							await _reminderManager.RunEllanoTaskAsync<Task<string>>(
								request: areq,
								ProcessName: $"{portabilityInfo.Result.PortabilityProviderName} import ",
								function: () => ImportAsync(areq, PortabilityId, dt, importRes.Result, DateFormat, ImageFilePath),
								RemindOnCompleted: true,
								InstalledAppId: portabilityInfo.Result.InstalledAppId,
								PrimaryKeyKId: portabilityInfo.Result.PortabilityProviderId
								);
								return ActionResponse<List<string>>.CreateSuccessResponse("You will get notification once data imported");
						}
						else
						{

							// Runs the row import inline and returns its single result string
							// inside the list.
							var result = await ImportAsync(request, PortabilityId, dt, importRes.Result, DateFormat, ImageFilePath);

							return ActionResponse<List<string>>.CreateSuccessResponse("Completed", new List<string>() { result });
						}
					}
					else
					{
						return ActionResponse<List<string>>.CreateErrorResponse("417", "No data found");
					}
				}
				else
				{
					return ActionResponse<List<string>>.CreateErrorResponse("417", "Missing Execution type");
				}
			}
			else
			{
				return ActionResponse<List<string>>.CreateErrorResponse("417", "Connected Forms are empty");
			}
		}

		/// <summary>
		/// Copies the file into the provider's flat table, mapping the file's columns onto all of
		/// the provider's import column names in the order they are returned. The caller reads the
		/// response's Result as the number of rows loaded.
		/// </summary>
		private async Task<ActionResponse> ImportFlatTableDataAsync(ActionRequest request, Platform.Portability.Infos.PortabilityProvider PortabilityInfo, string FilePath)
		{
			var srequest = SelectRequest.FromRequest(request);
			var importColumns = await GetImportColumnsAsync(srequest, PortabilityInfo.PortabilityProviderId);
			var columns = importColumns.Result.Select(x => x.ColumnName).ToArray();

			var copyStatement = new Copy(PortabilityInfo.FlatTableName)
							.Columns(columns)
							.FilePath(FilePath);

			var result = _repository.ExecuteAsync(request, copyStatement);
			return result.Result;
		}
		#endregion PUBLIC METHODS

		#endregion METHODS
	}
}
