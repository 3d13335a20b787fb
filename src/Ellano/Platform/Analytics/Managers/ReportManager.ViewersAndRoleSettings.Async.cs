/*
 * Rebuilds a report's template viewers, deletes stored viewers no longer backed by a template, and
 * then regenerates the report JSON. It also provides the report JSON query, a background
 * large-file export, CRUD for report role settings, and column discovery from an external data
 * list. RefreshViewersAsync first saves each template through _viewerManager and points the
 * report's DesktopViewerId at the chosen view. It then compares the stored viewer list against the
 * provider's templates to decide what to delete. The role-setting writes run inside a request
 * transaction that is committed or rolled back only when this call started it.
 */
using System;
using System.Linq;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Portability.Requests;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Communications.Infos;
using Ellano.Platform.Communications.Entities;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Requests;



using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Managers;
using System.Collections.Generic;
using Task = System.Threading.Tasks.Task;


namespace Ellano.Platform.Analytics.Managers
{
	partial class ReportManager : BaseManager, IReportManager
	{


		/// <summary>
		/// Saving happens before the cleanup pass, so the cleanup sees the TemplateViewIds that
		/// were just assigned to new templates. Any failure from the viewer manager does not stop
		/// the loop, and the method always reports Success.
		/// </summary>
		internal async Task<ActionResponse> RefreshViewersAsync (ActionRequest request, long ReportId, IReportProvider repProvider)
		{
			
					var srequest = SelectRequest.FromRequest(request);
			
					if (repProvider.Templates != null)
					{
						if (repProvider.Templates.Count > 0)
						{
							var templates=repProvider.Templates;
							var isDefaultSaved=false;
							var lastTemplate=templates.Last(); 
							for (int i = 0; i < templates.Count; i++)
							{
			
								var Template = templates[i];
								// A template already stored under the same name keeps its
								// TemplateViewId, so the save updates that view instead of adding
								// a second one.
								var tempinfo = await _viewerManager.GetTemplateAsync(srequest, Template.TemplateName);
								if (tempinfo.Result == null)
								{
									Template.ReportId = ReportId;
								}
								else
								{
									Template.TemplateViewId = tempinfo.Result.TemplateViewId;
									Template.ReportId = ReportId;
								}
								// A zero display mode is treated as unset and defaults to
								// Landscape.
								if (Template.DisplayModeTypeId == 0)
									Template.DisplayModeTypeId = (int)Ellano.Platform.Analytics.Enums.DisplayModeType.Landscape;

								var tempViewresult = await _viewerManager.SaveTemplateViewAsync(request, Template);
								if (tempViewresult.Result != null)
								{
									var rptReq = new Requests.Report();
									rptReq.ReportId = ReportId;
									// The default template wins the desktop viewer; the last
									// template is used only if no default was saved before it. For
									// example, with [A, B(default), C], B is set and C is skipped;
									// with [A, B, C] and no default, C's view becomes the desktop
									// viewer.
									if(Template.IsDefault)
									{
										rptReq.DesktopViewerId =tempViewresult.Result.TemplateViewId;
										isDefaultSaved=true;
									}
									else if(templates.IndexOf(Template)== templates.Count-1 && !isDefaultSaved)
									{
										rptReq.DesktopViewerId =tempViewresult.Result.TemplateViewId;
									}
									// The report is updated only when one of the two branches
									// above set a viewer, so non-default templates before the last
									// cause no update.
									if(rptReq.DesktopViewerId!=0)
									await UpdateReportAsync(request, rptReq);
								}
							}
			
						}
			
			
					}
					// This runs even when Templates is null; the loop below then matches nothing,
					// so every stored viewer is left for deletion.
					var Templates = repProvider.Templates;
					var templateResponse = await _viewerManager.GetViewerTypesAsync(srequest, ReportId);
					var TemplateDelList = templateResponse.Result;
					var Viewers = new List<Infos.ViewerType>();
					// A stored viewer survives only if it is a Template-type viewer whose ViewerId
					// matches a provider template's TemplateViewId. Matches move from
					// TemplateDelList into Viewers, so the list left over is exactly what gets
					// deleted.
					if (templateResponse.Status == ResponseStatus.Success && templateResponse.Result != null && templateResponse.Result.Count > 0)
					{
						for (int i = 0; Templates != null && i < Templates.Count; i++)
						{
							var Template = TemplateDelList.Find(x => x.ViewerId == Templates[i].TemplateViewId && x.ViewerTypeId == (int)Ellano.Platform.Analytics.Enums.ViewerType.Template);
							if (Template != null)
							{
								TemplateDelList.Remove(Template);
								Viewers.Add(Template);
							}
						}
						
					}
					// If the stored-viewer call failed, TemplateDelList can still hold its Result,
					// and every entry in it is then deleted because nothing was matched.
					if (TemplateDelList != null && TemplateDelList.Count > 0)
					{
						for (int i = 0; i < TemplateDelList.Count; i++)
						{
							var res = await _viewerManager.DeleteViewerAsync(request, ReportId, TemplateDelList[i].ViewerId, TemplateDelList[i].ViewerTypeId);
							if (res.Status == ResponseStatus.Failure)
								ActionResponse<Infos.Report>.CreateErrorResponse("407", res.Message);
						}
					}
					// The report JSON is rebuilt only when at least one template viewer remains,
					// and the stored entity is saved only if that rebuild succeeded.
					if (Viewers != null && Viewers.Count > 0)
					{
						var rptjson = await GetReportJsonAsync(srequest, ReportId);
						if (rptjson.Status == ResponseStatus.Success)
						{
							var reportJson = await _repository.GetAsync<ReportEntity>(srequest, ReportId);
							reportJson.ReportJson = rptjson.Result;
							await _repository.SaveAsync(request, reportJson);
						}
					}
					return new ActionResponse() { Status = ResponseStatus.Success };
			
					
			
			
		}


		[SelectMethod(UniqueName = "ellano_analytics_report_getreportjson",
		ModuleName = "analytics",
		PackageName = "ellano",
		ApiName = "get report json",
		AppName = "platform",
		Description = "get report json",
		MethodName = "reportjson",
		ParamName1 = "reportid",
		ParamName2 = "staticfilter",
		ParamName3 = "returntype")]
		public async Task<SelectResponse> GetReportjsonAsync(SelectRequest srequest,
			long ReportId, string StaticFilter, string ReturnType)
		{

				
			
			
			// Single quotes in the two text arguments are doubled so they stay inside their SQL
			// literals; ReportId is a number and is inserted as is. json_array_length gives the
			// element count of the returned array.
			var sql = "SELECT json_array_length(reportjson) as jsonlength, reportjson::text from (select fn_reportjson as ReportJson from fn_ReportJson(" + ReportId + ",'" + StaticFilter?.Replace("'", "''") + "','" + ReturnType?.Replace("'", "''") + "'))q";

			var data = await _dbContext.GetTableAsync(GetConnectionAsync(srequest), sql, InstructionType.Sql);

			var result = new SelectResponse();
			// With no rows, an empty SelectResponse is returned. Otherwise Result is the JSON text
			// and TotalRecords is the array length from the first row.
			if (data.Rows != null)
			{
				if (data.Rows.Count > 0)
				{
					result = new SelectResponse
					{
						Result = data.Rows[0]["reportjson"].ToString(),
						TotalRecords = Convert.ToInt32(data.Rows[0]["jsonlength"].ToString()),
					};
				}
			}
			return result;
		}



		[ActionMethod(UniqueName = "ellano_analytics_report_downloadreportlargefile",
		ModuleName = "analytics",
		PackageName = "ellano",
		ApiName = "get download large file data",
		AppName = "platform",
		Description = "get download large file data",
		MethodName = "downloadreportlargefile")]
		public async Task<ActionResponse<Infos.Report>> StartDownloadLargeFileExportAsync(ActionRequest request, Requests.ReportViewer obj)
		{
			// The export runs with the caller's identity and tenant, AutoDownLoad off and an empty
			// FilePath, so the finished file is announced through a notification instead of being
			// returned here.
			ExportWorker workerRequest = new ExportWorker() { ReportId = obj.ReportId, Identity = request.Identity,TenantId=request.Identity.TenantId,AutoDownLoad=false,FilePath="" };
			await DoNothingAsync();
			// The task is discarded rather than awaited, so this method responds at once while the
			// export keeps running, and its result or exception never reaches this caller.
			_ = ExportDataAsync_Async(workerRequest,obj);
			
			return ActionResponse<Infos.Report>.CreateSuccessResponse("You will receive a notification once your report is ready to download!", null);
		}







		private async Task ExportDataAsync_Async(ExportWorker workerRequest,Requests.ReportViewer obj)
		{
			ActionRequest aRequest = new ActionRequest() { Identity = workerRequest.Identity };

			// A ReportId of zero skips generation entirely. Otherwise the worker's Filter is
			// applied to a fresh SelectRequest built from the saved identity, because the original
			// request is not carried into the background task.
			if (workerRequest.ReportId != 0)
			{
				var srequest = SelectRequest.FromRequest(aRequest);
				srequest.Filter(workerRequest.Filter);
				await GenerateReport(srequest, obj, workerRequest.AutoDownLoad, workerRequest.FilePath);
			}


        }



		/// <summary>
		/// Each item is saved in list order: an id of zero creates a new entity, and any other id
		/// loads and overwrites the existing one. The first failed save returns error 417, and
		/// items saved before it are rolled back only if this call owns the transaction. An empty
		/// list commits nothing and still returns success, and the success response carries a null
		/// result.
		/// </summary>
		public async Task<ActionResponse<List<Infos.ReportRoleSetting>>> SaveReportRoleSettingAsync(ActionRequest request, long ReportId, List<Requests.ReportRoleSetting> obj)
		{
			using (var requestReportRoleSetting = await request.BeginTransactionAsync())
			{
				var srequest = SelectRequest.FromRequest(request);
				ReportRoleSettingEntity rrEntity = null;

				for (int rrs = 0; rrs < obj.Count; rrs++)
				{
					var rrmodel = obj[rrs];

					// rrEntity is reloaded for every non-zero id and recreated for every zero id,
					// so no values carry over from the previous item.
					if (rrmodel.ReportRoleSettingId != 0)
						rrEntity = await _repository.GetAsync<ReportRoleSettingEntity>(srequest, rrmodel.ReportRoleSettingId);

					if (rrmodel.ReportRoleSettingId == 0)
					{
						rrEntity = new ReportRoleSettingEntity();
						rrEntity.__IsNewEntity = true;
					}
					else
					{
						rrEntity.__Id = rrmodel.ReportRoleSettingId;
					}
					rrEntity.InstalledAppId = rrmodel.InstalledAppId;
					rrEntity.AppPermissionId = rrmodel.AppPermissionId;
					rrEntity.ReportId = ReportId;
					rrEntity.remoteid = rrmodel.RemoteId;
					var _ReportRoleSettingresult = await _repository.SaveAsync(request, rrEntity);

					if (_ReportRoleSettingresult.Status == ResponseStatus.Failure)
					{

						// Rollback the transaction if everything not saved properly
						if (requestReportRoleSetting.StartedLocal)
							await request.RollbackTransactionAsync();


						return ActionResponse<List<Infos.ReportRoleSetting>>.CreateErrorResponse("417", "Failed");
					}
				}



				// Commit the transaction if all the steps completed properly
				if (requestReportRoleSetting.StartedLocal)
					await request.CommitTransactionAsync();

				return ActionResponse<List<Infos.ReportRoleSetting>>.CreateSuccessResponse("role settings saved sucessfully", null);
			}




		}

		[SelectMethod(UniqueName = "ellano_analytics_reports_reportrolesettings",
		ModuleName = "analytics",
		PackageName = "ellano",
		ApiName = "get reportrolesettings",
		AppName = "platform",
		Description = "Get reportrolesettings",
		MethodName = "reportrolesettings",
		ParamName1 = "reportid")]
		public async Task<SelectResponse<List<Infos.ReportRoleSetting>>> GetReportRoleSettingsByReportIdApiAsync(SelectRequest request, long ReportId)
		{

			return await GetReportRoleSettingsByReportIdAsync(request, ReportId);

		}

		public async Task<SelectResponse<List<Infos.ReportRoleSetting>>> GetReportRoleSettingsByReportIdAsync(SelectRequest request, long ReportId)
		{
			// The ReportId condition is ANDed onto whatever filter the caller already set, and the
			// combined filter is written back into the same request object.
			var exp = request.Filter();
			exp &= Exp.Eq(Infos.ReportRoleSetting.Property.ReportId.ToString(), ReportId);

			request.Filter(exp);
			return await base.GetListAsync<Infos.ReportRoleSetting>(request);
		}

		public async Task<ActionResponse<Infos.ReportRoleSetting>> DeleteReportRoleSettingAsync(ActionRequest request, long Id)
		{
			using (var delrolesettingrequestTrans = await request.BeginTransactionAsync())
			{
				// A failed delete rolls back only when this call opened the transaction; otherwise
				// the outer owner decides.
				var res = await _repository.DeleteAsync<ReportRoleSettingEntity>(request, Id);
				if (res.Status == ResponseStatus.Failure)
				{
					//Rollback the transaction if everything not saved properly
					if (delrolesettingrequestTrans.StartedLocal)
						await request.RollbackTransactionAsync();

					return ActionResponse<Infos.ReportRoleSetting>.CreateErrorResponse("417", "Failed");
				}
				// Commit the transaction if all the steps completed properly
				if (delrolesettingrequestTrans.StartedLocal)
					await request.CommitTransactionAsync();
				return ActionResponse<Infos.ReportRoleSetting>.CreateSuccessResponse("Deleted", null);
			}
		}
		/// <summary>
		/// Columns are inferred by reflection from the public properties of the first element in
		/// the external API's Data, because the return inside the loop ends after one element. The
		/// result is null when the response, its Data, or Data's contents are missing.
		/// </summary>
		public async Task<SelectResponse<List<Infos.DataListColumn>>> GetDataListColumnsfromEXApiAsync(SelectRequest request, long datalistid)
		{
			int colIndex = 1;
			var columns = new List<Infos.DataListColumn>();
			dynamic response = await _datalistManager.GetDataFromExternalApiAsync(request, datalistid, 0, 0);
			if (response != null)
			{
				if (response.Data != null)
				{
					foreach (var column in response.Data)
					{
						Type t = column.GetType();
						System.Reflection.PropertyInfo[] properties = t.GetProperties();
						foreach (System.Reflection.PropertyInfo columnsdata in properties)
						{
							int datatypeid = 0;
							// The match is on the exact FullName, so a nullable type such as int?
							// does not equal int's name and falls through to 10.
							string datatype = columnsdata.PropertyType.FullName;
							if (datatype.Equals(typeof(string).FullName))
							{
								// Type ids: string 1, int 3, long 4, decimal 5, DateTime 7, byte
								// 8, bool 9, anything else 10.
								datatypeid = 1;
							}
							else if (datatype.Equals(typeof(int).FullName))
							{
								datatypeid = 3;
							}
							else if (datatype.Equals(typeof(bool).FullName))
							{
								datatypeid = 9;
							}
							else if (datatype.Equals(typeof(long).FullName))
							{
								datatypeid = 4;
							}
							else if (datatype.Equals(typeof(DateTime).FullName))
							{
								datatypeid = 7;
							}
							else if (datatype.Equals(typeof(decimal).FullName))
							{
								datatypeid = 5;
							}
							else if (datatype.Equals(typeof(byte).FullName))
							{
								datatypeid = 8;
							}
							else {
								datatypeid = 10;
							}
							var columndata = new Infos.DataListColumn();
							// Alias and column name are both the lowercased property name.
							// ColumnId counts up from 1 in property order, so Name (string) and
							// Age (int) give ("name", 1, 1) and ("age", 3, 2).
							columndata.AliasName = columnsdata.Name.ToLower();
							columndata.ColumnName = columnsdata.Name.ToLower();
							columndata.DataTypeId = datatypeid;
							columndata.ColumnId = colIndex++;
							columns.Add(columndata);
						}
                        return new SelectResponse<List<Infos.DataListColumn>>()
						{
							Result = columns,
							Message = "returned successfully"
						};
					}
				}
			}
			return null;
		}
		

	}
}
