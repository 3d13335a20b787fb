/*
 * Lists the columns of a data list, turns a dynamic filter into a filter expression with typed
 * parameter values, and rebuilds internal reports from every class that implements
 * IReportProvider. GetDataListColumnsAsync loads the data list once and sends the request to an
 * external API, relational or NsDb path, based on the list's type and data source.
 * GetParametersAsync converts the filter's raw string values to the column's data type and hands
 * them to GetExpressionFilter, which maps an operator id to an Exp node. RefreshProviderAsync
 * works through providers one at a time, each inside its own transaction. The NsDb path briefly
 * changes request.Identity.TenantId and sets it back before returning.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

using Ellano.Data.Enums;
using Ellano.Data.Expressions;

using Ellano.Core.Helpers;

using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Attributes;
using DataProvider = Ellano.Platform.DataSources.Enums.DataProvider;
using DynamicFilters = Ellano.Platform.Analytics.Requests.DynamicFilters;

namespace Ellano.Platform.Analytics.Managers
{
	#region ReportManager
	internal partial class ReportManager:BaseManager,IReportManager
	{
		/// <summary>
		/// Returns the columns of one data list, optionally narrowed by a case-insensitive search
		/// term; an unknown data list gives error 417.
		/// </summary>
		[SelectMethod(MethodName="datalistcolumns",ApiName="get datalist columns", ModuleName="analytics",UniqueName="ellano_analytics_reports_getdatalistcolumns",PackageName="ellano",AppName="platform",Description="Get the list of all datalist columns",ParamName1="datalistid",ParamName2="term",ParamName3="parameters")]
		public async Task<SelectResponse<List<Ellano.Platform.Analytics.Infos.DataListColumn>>> GetDataListColumnsAsync(SelectRequest request,long DataListId,string term, string parameters)
		{
			var DataListInfo =  await _datalistManager.GetDataListAsync(request,DataListId);
			if(DataListInfo.Result==null)
			{
				return SelectResponse<List<Ellano.Platform.Analytics.Infos.DataListColumn>>.CreateErrorResponse("417","There is no data associated with datalist");
			}
			// The type check runs before the data source check, so a type 5 list goes to the
			// external API path even when its DataSourceId is 1.
			if(DataListInfo.Result.DataListTypeId==5)
			{
			return await GetDataListColumnsfromEXApiAsync(request,DataListId);
			}
			// DataSourceId 1 takes the relational path; every other id uses the NsDb path, which
			// receives the data list already loaded instead of looking it up again.
			if(DataListInfo.Result.DataSourceId ==1)
			{
				return await GetDataListColumnsfromRDBAsync(request, DataListId, term, parameters);				
			}
			else
			{
				return await GetDataListColumnsfromNsDbAsync(request,DataListInfo.Result,term);				
			}
		}
		/// <summary>
		/// Copies each stored data list column into an analytics column and keeps those whose
		/// AliasName contains the term, ignoring case. For example, term "Cust" keeps alias
		/// "CustomerName".
		/// </summary>
		private async Task<SelectResponse<List<Ellano.Platform.Analytics.Infos.DataListColumn>>> GetDataListColumnsfromRDBAsync(SelectRequest request,long DataListId, string term, string parameters)
		{
			var ColList = new List<Ellano.Platform.Analytics.Infos.DataListColumn>();
			var dlCols =  await _datalistManager.GetDataListColumnsAsync(request,DataListId);
			// When no columns come back, the response still carries an empty list and no error.
			if(dlCols.Result!=null)
			{
				for(int c =0;c<dlCols.Result.Count;c++)
				{
					var dlCol = dlCols.Result[c];
					var Col = new Ellano.Platform.Analytics.Infos.DataListColumn();
					Col.ColumnName = dlCol.ColumnName;
					Col.AliasName = dlCol.AliasName;
					Col.ColumnId = dlCol.DataListColumnId;
					Col.DataTypeId =  dlCol.DataTypeId;
					Col.StaticFilterControlTypeId =  dlCol.StaticFilterControlTypeId;
					// A literal "null" string, as well as a null term, means no filtering.
					if(term!=null && term!="null")
					{
						string name = Col.AliasName.ToLower();
						term = term.ToLower();
						if(name.IndexOf(term)>-1)
						{
						  ColList.Add(Col);
						}
					}
					else
						ColList.Add(Col);
				}
			}

			var List =  new  SelectResponse<List<Ellano.Platform.Analytics.Infos.DataListColumn>>
						{
							Result = ColList
						};
			return List;
		}
		/// <summary>
		/// Infers columns from the keys of the first record read from the table named by the data
		/// list's QueryString, and types each column from its JSON value kind.
		/// </summary>
		private async Task<SelectResponse<List<Ellano.Platform.Analytics.Infos.DataListColumn>>> GetDataListColumnsfromNsDbAsync(SelectRequest request,Ellano.Platform.DataSources.Infos.DataList dataList, string term)
		{
			// The caller's tenant id is saved here and restored just before returning, because
			// common data lists are read as tenant 0 through the same request object.
			var tenantid = request.Identity.TenantId;
			if(dataList!=null && dataList.IsCommon==true)
			{ 
				request.Identity.TenantId = 0;
			}	
			var ColList = new List<Ellano.Platform.Analytics.Infos.DataListColumn>();
			var TableName = dataList.QueryString;
			// PageSize 1 fetches a single row, which is enough because only its keys and value
			// kinds are used.
			var res =  await _nsRepository.GetListAsync(request,new GetOptions(){ TableName= TableName, PageSize=1, PageIndex=0});
			var dt = (List<Dictionary<string, Object>>)JsonHelper.DeserializeJson(res.Data, typeof(List<Dictionary<string, Object>>));
			// Column ids are positions starting at 1. They are counted for every key, including
			// keys the term filters out, so a column keeps the same id with or without a term.
			int colid = 1;
			// An empty table or a failed deserialization yields an empty column list.
			if (dt != null && dt.Count > 0)
			{
				var firstrec = dt[0];
				foreach (KeyValuePair<string, Object> item in firstrec)
				{
					var Col = new Ellano.Platform.Analytics.Infos.DataListColumn();   
					Col.ColumnName = item.Key;
					Col.ColumnId = colid;
					Col.AliasName = item.Key;
					System.Text.Json.JsonValueKind Type = System.Text.Json.JsonValueKind.Undefined;
					// A missing value is treated as a string column.
					if( item.Value == null)
					{
						Type = System.Text.Json.JsonValueKind.String;
					}
					else 
					   Type = ((JsonElement)item.Value).ValueKind;
					   var DataType = Ellano.Data.Enums.DataType.Undefined;
					   // Enum.Parse on a member's own name gives back that member, so these three
					   // branches amount to Numeric, String and Boolean.
					   if (Type == System.Text.Json.JsonValueKind.Number) DataType =  (Ellano.Data.Enums.DataType)Enum.Parse(typeof(Ellano.Data.Enums.DataType), Ellano.Data.Enums.DataType.Numeric.ToString());
					   else if (Type == System.Text.Json.JsonValueKind.Null) DataType =  (Ellano.Data.Enums.DataType)Enum.Parse(typeof(Ellano.Data.Enums.DataType), Ellano.Data.Enums.DataType.String.ToString());
					   else if (Type == System.Text.Json.JsonValueKind.True || Type == System.Text.Json.JsonValueKind.False ) DataType =  (Ellano.Data.Enums.DataType)Enum.Parse(typeof(Ellano.Data.Enums.DataType), Ellano.Data.Enums.DataType.Boolean.ToString());
					   else 
					   {
						// Any other value kind, such as String, is parsed by its name as a
						// DataType member; Enum.Parse throws ArgumentException if no member has
						// that name.
						DataType = (Ellano.Data.Enums.DataType)Enum.Parse(typeof(Ellano.Data.Enums.DataType), Type.ToString());
					   }
					Col.DataTypeId = (int)DataType;
						if(term!=null && term!="null")
						{
							// Matches on ColumnName here, but ColumnName and AliasName both hold
							// the record key, so the result is the same as matching the alias.
							string name = Col.ColumnName.ToLower();
							term = term.ToLower();
							if(name.IndexOf(term)>-1) 
							{
							ColList.Add(Col);
							}
						}
						else
						{
							ColList.Add(Col);
						}
						colid++;
				}
			}
			var List =  new  SelectResponse<List<Ellano.Platform.Analytics.Infos.DataListColumn>>
						{
							Result = ColList
						};
			request.Identity.TenantId= tenantid;
			return List;
		}
		/// <summary>
		/// Public entry point that always builds the expression for MySQL.
		/// </summary>
		public async Task<SelectResponse<FilterExpression>> GetParametersAsync(SelectRequest srequest,DynamicFilters dynamicFilter,long ReportId, bool IsParameters, int DataTypeId, List<Ellano.Data.Parameter> Parameters)
		{
			return await GetParametersAsync(srequest, dynamicFilter, ReportId, DataProvider.Mysql, IsParameters, DataTypeId,  Parameters);
		}
		private async Task<SelectResponse<FilterExpression>> GetParametersAsync(SelectRequest srequest,DynamicFilters dynamicFilter,long ReportId,DataProvider dbtype, bool IsParameters, int DataTypeId, List<Ellano.Data.Parameter> Parameters)
		{
			Exp exp = null;
			object Value = "";
			// Column type lookups use a copy of the caller's request.
			SelectRequest dataultsRequest = SelectRequest.FromRequest(srequest);
			int dataTypeId = 0;
			// A DataTypeId of 0 means the type must be looked up from the report column named by
			// ValueColName, or by ParameterName when ValueColName is empty.
			if(DataTypeId==0)
			{
				var paramName = dynamicFilter.ParameterName; 
				if(!string.IsNullOrEmpty(dynamicFilter.ValueColName)) paramName = dynamicFilter.ValueColName;
				dataTypeId = ((int)await GetReportColumnDataTypeAsync(dataultsRequest, ReportId, paramName));
			}
			else
				dataTypeId = DataTypeId;

			// A type of 0 after the lookup means the column was not found. The caller gets a
			// warning with a null result, not an error.
			if(dataTypeId == 0)
			{
				return new SelectResponse<FilterExpression>
				{
					Result = null,
					Message="Filter Column "+dynamicFilter.ParameterName+" does'nt exist",
					Status = ResponseStatus.Warning
				};
			}

			// Operators 13 and 14 (is empty / is not empty) need no value, so they build an
			// expression even when ParameterValue is empty; Value then stays "".
			if( !string .IsNullOrEmpty(dynamicFilter.ParameterValue) || dynamicFilter.ExpOp == 13 || dynamicFilter.ExpOp == 14)
			{
				// This if controls only the switch, so the expression below is built whenever the
				// outer condition holds.
				if(!string.IsNullOrEmpty(dynamicFilter.ParameterValue))
				switch(dataTypeId)
				{
					case 1: //string
						// On MySQL, operator 26 keeps the value's case. Otherwise FontCaseTypeId 2
						// upper-cases it and 3 lower-cases it.
						if(dbtype == DataProvider.Mysql)
						{
							if(dynamicFilter.ExpOp ==26)
							{
								Value = dynamicFilter.ParameterValue.ToString();
							}
							else
							{
								if(dynamicFilter.FontCaseTypeId == 2) Value = dynamicFilter.ParameterValue.ToString().ToUpper();
								else if(dynamicFilter.FontCaseTypeId == 3) Value = dynamicFilter.ParameterValue.ToString().ToLower();
								else Value = dynamicFilter.ParameterValue.ToString();
							}
						}
						else
							Value = dynamicFilter.ParameterValue.ToString();
						break;
					case 7: //datetime
						// DateTime.Parse and the Convert calls below throw on bad input. Only the
						// number case turns a bad value into a 400 response.
						Value = DateTime.Parse(dynamicFilter.ParameterValue);
						break;
					case 9: //boolean
						Value = Convert.ToBoolean(dynamicFilter.ParameterValue);
						break;
					case 5: //decimal
						Value = Convert.ToDecimal(dynamicFilter.ParameterValue);
						break;
					default: //number
						// Every data type id other than 1, 5, 7 and 9 lands here. For example,
						// "42" becomes 42L, while "4.2" returns error 400.
						if(long.TryParse( dynamicFilter.ParameterValue,out long _val))
						{
							Value = _val;
						}
						else
						{
							return SelectResponse<FilterExpression>.CreateErrorResponse("400"," "+dynamicFilter.ParameterValue+" cannot be converted to number");
						}
						break;
				}
				exp = GetExpressionFilter(dynamicFilter.ParameterName,Value,dynamicFilter.ValueColName,null,dynamicFilter.ExpOp,dataTypeId, dbtype);
			}
				

			// A list of values, when present, replaces any single-value expression built above.
			if(dynamicFilter.ParameterValues!=null && dynamicFilter.ParameterValues.Count>0)
			{
				var Values = new List<Object>();
				foreach(var pv in dynamicFilter.ParameterValues)
				{
					Object Val ="";
					if(dataTypeId == 1)
					{
						Val = pv.ToString();
					}
					else if(dataTypeId == 4 || dataTypeId == 3)
					{
						long _val=0;
						// A value that fails to parse becomes 0 instead of being rejected; types
						// other than 1, 3, 4, 5 and 7 keep an empty string.
						long.TryParse(pv.ToString(),out _val);
						Val = _val;
					}
					else if(dataTypeId == 5)
					{
						Val = Convert.ToDecimal(pv.ToString());
					}
					else if(dataTypeId == 7)
					{
						Val = DateTime.Parse(pv.ToString());
					}
					Values.Add(Val);
				}
				// Value is passed as null here; only operator 19 (In) reads the values list.
				exp = GetExpressionFilter(dynamicFilter.ParameterName,null,dynamicFilter.ValueColName,Values,dynamicFilter.ExpOp,dataTypeId, dbtype);
			}
			
			// The parameter is named "@" plus the parameter name. When only a list of values was
			// given, its value is still "".
			if(IsParameters)
				Parameters.Add(new Ellano.Data.Parameter("@"+dynamicFilter.ParameterName,Value));
			
			var FilExp = new FilterExpression();

			// The caller's own list is returned, so it also sees the parameter just added.
			FilExp.Parameters = Parameters;
			FilExp.Expression = exp;

			var response = new SelectResponse<FilterExpression>
						{
							Result = FilExp,
							Status = ResponseStatus.Success
						};
			return response;
		}
		/// <summary>
		/// Maps an operator id to an expression on the column named by ParameterName. Ids not
		/// listed leave the result null.
		/// </summary>
		private Exp GetExpressionFilter(string ParameterName,object Value,string ValueColName,List<Object> values,int ExpTypeId, int datatype, DataProvider dbtype)
		{
			Exp exp = null;
			// Builds a six-digit zero-padded random suffix, prefixed by ValueColName or else
			// ParameterName. For example, 42 with column Age gives "Age000042". The comparison
			// operators pass it as their third argument.
			Random random = new Random();
			int randomNumber = random.Next(0, 1000000);
			String randomString = randomNumber.ToString("000000");
			if(!string.IsNullOrEmpty(ValueColName))
			{
				randomString = ValueColName+randomString;
			}
			else
			{
				randomString = ParameterName+randomString;
			}
			switch(ExpTypeId)
			{
				case 1:
					exp = Ellano.Data.Expressions.Exp.Eq(ParameterName.ToString(),Value,randomString);
					break;
				case 7:
					exp = Ellano.Data.Expressions.Exp.Lt(ParameterName.ToString(),Value,randomString);
					break;
				case 8:
					exp = Ellano.Data.Expressions.Exp.Le(ParameterName.ToString(),Value,randomString);
					break;
				case 5:
					exp = Ellano.Data.Expressions.Exp.Gt(ParameterName.ToString(),Value,randomString);
					break;
				case 6:	
					exp = Ellano.Data.Expressions.Exp.Ge(ParameterName.ToString(),Value,randomString);
					break;
				case 2:
					exp = !Ellano.Data.Expressions.Exp.Eq(ParameterName.ToString(),Value,randomString);
					break;
				// Operators 15 and 26 build the same plain Like; the two differ only in how
				// GetParametersAsync cases the value.
				case 15:
				case 26:
					exp = Ellano.Data.Expressions.Exp.Like(ParameterName.ToString(),Value.ToString());
					break;
				case 16:
					exp = !Ellano.Data.Expressions.Exp.Like(ParameterName.ToString(),Value.ToString());
					break;
				case 3:
					// Operators 3 and 4 compare against another column whose name is given in
					// Value, not against a literal.
					exp = Ellano.Data.Expressions.Exp.EqColumns(ParameterName.ToString(),Value.ToString());
					break;
				case 4:
					exp = !Ellano.Data.Expressions.Exp.EqColumns(ParameterName.ToString(),Value.ToString());
					break;
				case 19:
					exp = Ellano.Data.Expressions.Exp.In(ParameterName.ToString(), values);
					break;
				case 17:
					// Operators 17 and 18 are Like anchored with SqlLikes.Start and SqlLikes.End.
					exp = Ellano.Data.Expressions.Exp.Like(ParameterName.ToString(),Value.ToString(),SqlLikes.Start);
					break;
				case 18:
					exp = Ellano.Data.Expressions.Exp.Like(ParameterName.ToString(),Value.ToString(),SqlLikes.End);
					break;
				// The empty-string tests, like the null tests below, pass no suffixed name.
				case 13: //Is empty
					exp = Ellano.Data.Expressions.Exp.Eq(ParameterName.ToString(),"");
					break;
				case 14: //Is not empty
					exp = !Ellano.Data.Expressions.Exp.Eq(ParameterName.ToString(),"");
					break;
				case 30: //Is null
					exp = Ellano.Data.Expressions.Exp.Null(ParameterName.ToString());
					break;
				case 31: //Is not null
					exp = !Ellano.Data.Expressions.Exp.Null(ParameterName.ToString());
					break;
				}
			return exp;
		  }
		  /// <summary>
		  /// Finds every IReportProvider type and saves its report group, report, columns and
		  /// viewers. Each provider is handled in its own transaction.
		  /// </summary>
		  [ActionMethod(MethodName="refreshreports",ApiName="refresh reportproviders",ModuleName="analytics",UniqueName="ellano_analytics_reports_refresh",PackageName="ellano",AppName="platform",Description="Refresh Report Providers")]
			public async Task<ActionResponse> RefreshProviderAsync(ActionRequest request)
			{
				var helper = _reflectionhelper;
				var ReportProviders = helper.FindClassesOfType<IReportProvider>(true);
				      
				var srequest = SelectRequest.FromRequest(request);

				// The app manager is resolved from the dependency container rather than held in a
				// field.
				var _appmanager = Dependency.DependencyConfig.Resolve<IAppManager>();

				// Looked up once, then reused for later providers until a nonzero id is found.
				long internalGroupReportGroupId = 0;
				long reportGroupId = 0;

				foreach (Type provider in ReportProviders)
				{
					using(var requestTrans = await request.BeginTransactionAsync())
					{
					            // Activator.CreateInstance with true can also use a non-public
					            // parameterless constructor.
					            IReportProvider repProvider = (IReportProvider)Activator.CreateInstance(provider, true);

					            var report = await GetReportAsync(srequest, repProvider.UniqueKey !=null ? repProvider.UniqueKey.ToString():null);
					            var datalist =  await _datalistManager.GetDataListAsync(srequest,repProvider.DataListUniqueKey.ToString());

					            long DataListId=0;
					            long ReportId=0;
					            
					            // A missing data list stops the whole refresh with an error,
					            // returning without reaching the commit below. Providers handled
					            // earlier are not undone by this return.
					            if(datalist.Result==null)
					            {
					                return new ActionResponse
					                {
					                    Message = repProvider.ReportName + " Report DataList Not Found",
					                    Status =ResponseStatus.Error
					                };
					            }
					            // ReportId is 0 when no report with the provider's unique key
					            // exists yet.
					            ReportId = report?.Result?.ReportId ?? 0;
					            DataListId = datalist.Result.DataListId;
					            

					            //SaveReportGroup
					            var reportgroupresult = new ActionResponse<Ellano.Platform.Analytics.Infos.ReportGroup>();
					            var GroupName = repProvider.ReportGroupName;
					            // The group name falls back to the existing report's name, then to
					            // the provider's report name.
					            if(string.IsNullOrEmpty(repProvider.ReportGroupName)) GroupName =  report.Result != null?report.Result.ReportName: repProvider.ReportName;
					            var reportgroupReq = new Ellano.Platform.Analytics.Requests.ReportGroup(){
					                GroupName = GroupName
					            };
					            reportgroupresult = await SaveReportGroupAsync(request,reportgroupReq);

					            // Only columns with a SortType other than null or "none" become
					            // sort columns, each written as a Name/Order pair such as
					            // {"Name":"Total","Order":"Ascending"}.
					            var Sort = repProvider.ReportColumns.Where(x =>  x.SortType!=null && x.SortType!="none").ToList();
					            var sortCol = new List<Dictionary<string,string>>();
					            var obj = new Dictionary<string,string>();
					            if(Sort.Count>0)
					            {
					                
					                for(int s=0;s<Sort.Count;s++)
					                {
					                    var sCol = Sort[s];
					                    obj = new Dictionary<string,string>();
					                    obj["Name"] = !string.IsNullOrEmpty(sCol.AliasName)?sCol.AliasName:sCol.ReportColumnName;
					                    obj["Order"] = sCol.SortType;
					                    sortCol.Add(obj);
					                }
					            }
					            else
					            {
					                // With no sorted column, the first report column sorts
					                // ascending. This needs the provider to have at least one
					                // report column.
					                obj["Name"] = !string.IsNullOrEmpty(repProvider.ReportColumns[0].AliasName)?repProvider.ReportColumns[0].AliasName:repProvider.ReportColumns[0].ReportColumnName;
					                obj["Order"] = SortOrder.Ascending.ToString();
					                sortCol.Add(obj);
					            }


					            long InstalledAppId = 0;
					            // InstalledAppId stays 0 when the provider names no app or the app
					            // is not installed.
					            if(repProvider.AppUniqueKey!=null)
					            {
					                var appInfo = await _appmanager.GetInstalledAppAsync(srequest,repProvider.AppUniqueKey.ToString());
					                if(appInfo.Result!=null)
					                {
					                    InstalledAppId = appInfo.Result.InstalledAppId;
					                }
					            }

					            if(internalGroupReportGroupId == 0)
					            {
					                var response = await GetReportGroupAsync(srequest, "InternalGroup");
					                if(response.Result != null)
					                {
					                    internalGroupReportGroupId = response.Result.ReportGroupId;
					                }
					            }

					            // A missing group result or a group id of 0 falls back to the
					            // internal group id, which may itself still be 0.
					            if(reportgroupresult.Result != null) reportGroupId = reportgroupresult.Result.ReportGroupId == 0?internalGroupReportGroupId:reportgroupresult.Result.ReportGroupId;
					            else
					            {
					                reportGroupId = internalGroupReportGroupId;
					            }

					            var reportReq = new Ellano.Platform.Analytics.Requests.Report(){
					                ReportId = ReportId,
					                ReportName = repProvider.ReportName,
					                DisplayName = repProvider.ReportName,
					                ReportTypeId = (int)repProvider.ReportType,
					                ReportIndex = 0,
					                ReportproviderId =0,
					                EnableDefaultFilter = false, 
					                DataListId = DataListId,
					                ReportGroupId = reportGroupId,
					                UniqueId = repProvider.UniqueKey.ToString(),
					                OnClick = repProvider.OnClick.ToString(),
					                SortColumns = JsonSerializer.Serialize(sortCol),
					                SearchColumns = repProvider.SearchColumns,
					                IsInternalReport = true,
					                IsEnableCount = true,
					                InstalledAppId = InstalledAppId 
					                };
					                // Providers with templates get the Template viewer; all others
					                // get the Table viewer.
					                reportReq.ViewerTypeId = repProvider?.Templates?.Any()==true ? (long) Ellano.Platform.Analytics.Enums.ViewerType.Template : (long) Ellano.Platform.Analytics.Enums.ViewerType.Table;
					                //save report
					                var reportcolumnlist = new List<Ellano.Platform.Analytics.Requests.ReportColumn>();
					                if(repProvider.ReportColumns.Count>0)
					                {
					                    // index and rc advance together, so ColumnIndex equals
					                    // each column's position in the provider's list.
					                    for(int index= 0,rc=0; rc< repProvider.ReportColumns.Count;rc++)
					                    {
					                        var rcCol = repProvider.ReportColumns[rc];
					                        // The report column name is matched to a data list
					                        // column. When none matches, the report column name
					                        // itself is stored as the data list column name.
					                        var datalistcolumninfo = await _datalistManager.GetDataListColumnAsync(srequest,DataListId,rcCol.ReportColumnName);
					                        string datalistcolumnname = rcCol.ReportColumnName;
					                        if(datalistcolumninfo.Result!=null)
					                        {
					                            datalistcolumnname = datalistcolumninfo.Result.ColumnName;
					                        }
					                        reportcolumnlist.Add(new Ellano.Platform.Analytics.Requests.ReportColumn()
					                        {
					                            ReportColumnName = rcCol.ReportColumnName,
					                            IsPrimaryKey = rcCol.IsPrimaryKey,
					                            DisplayText = string.IsNullOrEmpty( rcCol.DisplayText)?rcCol.ReportColumnName:rcCol.DisplayText,
					                            AliasName = string.IsNullOrEmpty(rcCol.AliasName)?rcCol.ReportColumnName:rcCol.AliasName,
					                            DlColumnName = datalistcolumnname,
					                            ColumnIndex = index,
					                            ReportId = ReportId,
					                            Width = 0,
					                            WidthUnit = "15px",
					                            GroupBy = false,
					                            GroupIndex = 0,
					                            AggrFuncId = 7,
					                            TableAggrTypeId = 7,
					                            Isvisible = rcCol.Isvisible,
					                            SortIndex = rcCol.SortIndex,
					                            SortType = rcCol.SortType,
					                            DataType = rcCol.DataType,
					                            DataListId = 0,
					                            IsPivotColumn = false,
					                            ColumnFormat = rcCol.ColumnFormat,
					                            IsDownload = true
					                        });
					                        index++;
					                    }
					                }
					                reportReq.ReportColumns = reportcolumnlist;
					                // Viewers are refreshed only when the save returned a report.
					                var reportresult = await SaveReportAsync(request,reportReq,false);
					                if(reportresult.Result !=null) 
					                    await RefreshViewersAsync(request,reportresult.Result.ReportId,repProvider);
					                // Commits only when this call started the transaction, leaving
					                // an outer transaction to whoever began it.
					                if(requestTrans.StartedLocal)
					                    await request.CommitTransactionAsync(false);
					}
				}

				 return ActionResponse.CreateSuccessResponse("Reports Refreshed Successfully");
			}
	}
}
	#endregion ReportManager
