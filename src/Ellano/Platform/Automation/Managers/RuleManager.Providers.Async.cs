/*
 * Handles rule providers and recipient lookups on the partial RuleManager. Import reads an XML
 * list of rule providers from a file and inserts each one in a single request transaction,
 * refusing any whose name already exists. Export turns a stored provider back into that portable
 * shape, including its report when one is linked. The recipient methods resolve a recipient
 * provider to a report, then run that report to build autocomplete options or to fetch rows for
 * ids already chosen. Every lookup goes through request-scoped filters and managers resolved from
 * DependencyConfig, so these calls depend on the ambient request rather than on shared fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Ellano.Data.Sql;
using Ellano.Core;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Managers;
using System.Collections.Concurrent;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Analytics.Managers;
using Ellano.Core.Helpers;
using System.Linq;
using System.Data;
using Ellano.Platform.Forms.Managers;
using Newtonsoft.Json;
using Ellano.Core.Helpers.AutoComplete;
using System.Text.Json;
using System.Text.RegularExpressions;
using Ellano.Dependency;
using ActionRecipient = Ellano.Platform.Automation.Infos.ActionRecipient;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        [ActionMethod(ApiName = "Import RuleProviders", AppName = "notificationrule", Description = "To Create RuleProvider using Export Data", UniqueName = "ellano_ruleproviders_importruleproviders", MethodName = "importruleproviders", ModuleName = "platform", PackageName = "ellano", EnableLog = true)]
        public async Task<ActionResponse<List<string>>> ImportRuleProvidersAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            var filehelper = DependencyConfig.Resolve<IFileHelper>();
            List<Providers.RuleProvider> objList = new List<Providers.RuleProvider>();
            // The serializer is built for List<Providers.RuleProvider>, so the file must have an
            // XML list of that type at its root.
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (StreamReader sr = await filehelper.GetStreamReaderAsync(FilePath.FullName))
            {
                // An empty stream gives an error response with code "1" and imports nothing. Only
                // a non-empty stream is passed to the deserializer.
                if (sr.BaseStream.Length > 0)
                    objList = (List<Providers.RuleProvider>)serializer.Deserialize(sr);
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "Please try again");
            }
            
            return await _ImportRuleProvidersAsync(request, false, objList);
        }

        public async Task<SelectResponse<Infos.RuleProvider>> GetRuleProviderAsync(SelectRequest request, string RuleProviderName)
        {
            // The match on RuleProviderName is ANDed with any filter the caller already set, so
            // the caller's filter narrows the name lookup and is not replaced by it.
            var filter = Exp.Eq(Infos.RuleProvider.Property.RuleProviderName.ToString(), RuleProviderName);

            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetSingleAsync<Infos.RuleProvider>(request.Filter(filter));
        }

        private async Task<ActionResponse<List<string>>> _ImportRuleProvidersAsync(ActionRequest request, bool IsDuplicate, List<Providers.RuleProvider> obj)
        {
            IEnumerable<string> errors = new List<string>();
            // Every provider in the batch is imported inside this one transaction.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                var result = new ActionResponse<string>();

                if (obj.Count > 0)
                {
                    foreach (var item in obj)
                    {
                        // Items are imported in file order. The first failure returns at once, so
                        // the items after it are never attempted and the commit below is skipped.
                        var rpresult = await ImportRuleProviderAsync(request, item);
                        if (rpresult.Status == ResponseStatus.Failure)
                        {
                            return ActionResponse<List<string>>.CreateErrorResponse("1", rpresult.Message);
                        }

                    }
                }

                // A commit happens only when this call started the transaction. When the request
                // already had one open, committing is left to whoever started it.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();


                // The list of errors sent back here is always empty, because a failure has already
                // returned above.
                return ActionResponse<List<string>>.CreateSuccessResponse(result.Result, errors.ToList());
            }
        }
        public async Task<ActionResponse<Infos.RuleProvider>> ImportRuleProviderAsync(ActionRequest request, Providers.RuleProvider item, string logProcessId = "")
        {
            // The lookup runs through the manager resolved from DependencyConfig, not through this
            // instance. The name lookup goes through the IRuleManager interface.
            var ruleProviderManager = DependencyConfig.Resolve<IRuleManager>();
            var ruleProviderdata = await ruleProviderManager.GetRuleProviderAsync(SelectRequest.FromRequest(request), item.RuleProviderName);

            // A missing response and a response with no Result both count as "not found". Only
            // then is the provider saved.
            if (ruleProviderdata == null || ruleProviderdata.Result == null)
            {
				// The process log is written only when a logProcessId was given. This entry is
				// written before the save runs, so it appears whatever the save returns.
				if (logProcessId != "")
					LogHelper.UpdateProcessLog(new { logprocessId = logProcessId, Message = "RuleProvider: ," + item.RuleProviderName + ", Created Successfully" });   
				// The save binds the provider to the app named by its AppUniqueId and to the
				// request's tenant.
                

                var insertResult = await SaveRuleProviderAsync(request, item, logProcessId);
                // A failed save is only written to the error log. The method still goes on to
                // return success, so the batch import keeps going.
                if (insertResult.Status != ResponseStatus.Success)
                {
                    LogHelper.Error("Error while inserting new formtemplate. " + insertResult.Message);
                }

            }
            else
            {
                // A name that already exists is the only case that returns a failure here. That
                // failure makes _ImportRuleProvidersAsync stop the whole batch.
                if (logProcessId != "")
                    LogHelper.UpdateProcessLog(new { logprocessId = logProcessId, MessageType = "Error", Message = "RuleProvider: " + item.RuleProviderName + ", Already Exists.Records Failed" });
                return ActionResponse<Infos.RuleProvider>.CreateErrorResponse("1", "RuleProvider: " + item.RuleProviderName + ", Already Exists.Records Failed");               
            }
            // Success carries no provider object. Callers learn only that nothing blocked the
            // import.
            return ActionResponse<Infos.RuleProvider>.CreateSuccessResponse(null);                

        }

        public async Task<SelectResponse<Providers.RuleProvider>> ExportRuleProviderDataAsync(SelectRequest request, long ruleproviderid)
        {
            Providers.RuleProvider ruleprovider = new Providers.RuleProvider();
           

            // This lookup by id uses a different overload from the lookup by name above.
            var ruleProviderData = await GetRuleProviderAsync(request, ruleproviderid);
            var _reportManager = DependencyConfig.Resolve<IReportManager>();

            if (ruleProviderData.Result == null)
                return new SelectResponse<Providers.RuleProvider> { Message = "RuleProvider Not Found" };

            // A ReportId of 0 means no report is linked, so Report stays unset. Otherwise the
            // report is exported with the provider's AppUniqueId, and a missing report stops the
            // export with a message and no Result.
            if (ruleProviderData.Result.ReportId != 0)
            {
                var reportinfo = await _reportManager.ExportReportAsync(request, ruleProviderData.Result.ReportId, ruleProviderData.Result.AppUniqueId);

                if (reportinfo.Result == null)
                    return new SelectResponse<Providers.RuleProvider> { Message = "Report Not Found" };

                ruleprovider.Report = reportinfo.Result;
            }
          
            // Only the name and the unique-id or column fields are copied, not database ids.
            // ImportRuleProviderAsync matches on RuleProviderName for the same reason.
            ruleprovider.RuleProviderName = ruleProviderData.Result.RuleProviderName;          
            ruleprovider.AppUniqueId = ruleProviderData.Result.AppUniqueId;
            ruleprovider.DoctypeUniqueId = ruleProviderData.Result.DoctypeUniqueId;
            ruleprovider.DocPropertyName = ruleProviderData.Result.DocPropertyName;
            ruleprovider.ReportUniqueId = ruleProviderData.Result.ReportUniqueId;
            ruleprovider.ReportColumnName = ruleProviderData.Result.ReportColumnName;


            return new SelectResponse<Providers.RuleProvider> { Result = ruleprovider };            

        }

        #region Recipients
        [SelectMethod(ApiName = "get recipient providers", AppName = "notificationrule", Description = "get recipient providers", UniqueName = "ellano_recipients_getrecipientproviders", MethodName = "getrecipientproviders", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<List<RecipientProvider>>> GetRecipientProvidersAsync(SelectRequest request)
        {
            // The request is passed through unchanged, so any filter or paging it carries applies
            // to the list.
            return await GetListAsync<RecipientProvider>(request);
        }

        public async Task<SelectResponse<ActionRecipient>> GetExternalRecipientsAsync(SelectRequest request, long ruleactionid)
        {
            // Unlike GetActionRecipientAsync, this does not merge request.Filter() into the
            // RuleActionId match before applying it.
            var ex = Exp.Eq(ActionRecipient.Property.RuleActionId.ToString(), ruleactionid);


            return await GetSingleAsync<ActionRecipient>(request.Filter(ex));

        }
        [SelectMethod(ApiName = "Get ActionRecipient", AppName = "notificationrule", Description = "To get ActionRecipient", UniqueName = "ellano_ruleproviders_getactionrecipient", MethodName = "getactionrecipient", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleActionId")]
        public async Task<SelectResponse<ActionRecipient>> GetActionRecipientAsync(SelectRequest request, long RuleActionId)
        {
            var filter = Exp.Eq(ActionRecipient.Property.RuleActionId.ToString(), RuleActionId);

            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetSingleAsync<ActionRecipient>(request.Filter(filter));
        }

        [SelectMethod(ApiName = "Get recipientsautocomplete", AppName = "notificationrule", Description = "To get recipientsautocomplete", UniqueName = "ellano_ruleproviders_getrecipientsautocomplete", MethodName = "RecipientsAutoComplete", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RecipientProviderId", ParamName2 = "term", ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> RecipientsAutoCompleteAsync(SelectRequest srequest, long RecipientProviderId, string term, string authtoken)
        {
            string AllOption = "all";
            var _formmanager = DependencyConfig.Resolve<IFormManager>();

            // The recipient provider supplies the report to run and the names of its value and id
            // columns.
            var recipientinfo = await _GetRecipientProviderAsync(srequest, RecipientProviderId);

            

            // The search term goes to the report run, so matching happens there. The two zeros and
            // the empty strings are passed as given.
            var jsondata = await _formmanager.GetDynamicReportDataAsync(srequest, recipientinfo.Result.ReportId,null, term, 0, 0, "", "", false);
            DataTable data = new DataTable();

            // An empty Data string leaves the table empty, and the method then falls through to
            // the "All" or "No Data found" branch.
            if (jsondata.Result.Data != "")
            {
                data = (DataTable)JsonConvert.DeserializeObject(jsondata.Result.Data, typeof(DataTable));
            }


            var tabledata = JsonHelper.ToJson(data);

            string json =System.Text.Json.JsonSerializer.Serialize(tabledata);

            string result = json;

            List<Option> options = new List<Option>();

            List<AutoCompleteProperty> model = new List<AutoCompleteProperty>();
            

            foreach (DataRow dr in data.Rows)
            {
                // The text comes from ValueColumn and the id from IdColumn. The (long) cast
                // unboxes, so IdColumn must hold Int64 values or it throws InvalidCastException.
                var autocompletes = new AutoCompleteProperty
                {
                    AutoCompleteTextColumn = dr[recipientinfo.Result.ValueColumn].ToString(),
                    AutoCompleteIdColumn = (long)dr[recipientinfo.Result.IdColumn]

                };
                model.Add(autocompletes);                
                
            }

            if (data.Rows.Count > 0)
            {

                // Each option uses the row text as both its label and its value, and the id as its
                // third argument.
                options = model.Select(row => new Option(row.AutoCompleteTextColumn, row.AutoCompleteTextColumn, row.AutoCompleteIdColumn.ToString()))
            .ToList();
                // When there are rows, an "All" option with id "01" is always added after them,
                // and it is counted in TotalRecords.
                options.Add(new Option("All", "All", "01"));
                
            }

            else
            {
                // This checks whether the term is a substring of "all", not the other way round.
                // For example "Al" becomes "al", which "all" contains, so only "All" is offered,
                // while "bob" gives "No Data found". The term must not be null here.
                if (AllOption.Contains(term.ToLower()))
                {
                    // The options list is always empty on this branch, so this check always finds
                    // nothing.
                    bool isexist = options.Any(x => x.label == "All");
                    if (!isexist)
                    {

                        options.Add(new Option("All", "All", "01"));
                    }
                }
                else
                {
                    // The placeholder has an empty value and id "0", so the UI can tell it apart
                    // from real recipients.
                    options.Add(new Option("No Data found", "", "0"));
                }

            };

            return new SelectResponse<List<Option>>
            {
                Result = options,
                TotalRecords = options.Count
            };

        }

        

        [SelectMethod(ApiName = "Get selectedrecipientsdata", AppName = "notificationrule", Description = "To get selectedrecipientsdata", UniqueName = "ellano_ruleproviders_getselectedrecipientsdata", MethodName = "getselectedrecipientsdata", ModuleName = "platform", PackageName = "ellano", ParamName1 = "recipientproviderid", ParamName2 = "selectedids", ParamName3 = "idcolumn")]
        public async Task<SelectResponse<List<object>>> GetSelectedRecipientsDataAsync(SelectRequest srequest, long recipientproviderid, string selectedids, string idcolumn)
        {
            var recipientinfo = await _GetRecipientProviderAsync(srequest, recipientproviderid);

            var model = new List<object>();

            if (!string.IsNullOrEmpty(selectedids))
            {

                // The ids come pipe-separated. For "5||7" the empty middle segment is skipped, so
                // 5 and 7 are looked up, and a non-numeric segment makes Convert.ToInt64 throw
                // FormatException.
                var Ids = selectedids.Split('|');

                foreach (var Id in Ids)
                {
                    if (!string.IsNullOrEmpty(Id))
                    {
                        // One report query runs for each selected id, filtered on the idcolumn the
                        // caller passed in.
                        var dt = await GetDataTableAsync(srequest, recipientinfo.Result.ReportId, idcolumn, Convert.ToInt64(Id));

                        if (dt.Rows.Count > 0)
                        {

                            foreach (DataRow dr in dt.Rows)
                            {

                                // Columns are read by position, not by name. The first must be the
                                // Int64 id and the second the display text, as the report query
                                // returns them.
                                var autocompletes = new
                                {
                                    AutoCompleteIdColumn = (long)dr.ItemArray[0],
                                    AutoCompleteTextColumn = dr.ItemArray[1].ToString()
                                };

                                model.Add(autocompletes);

                            }

                        }
                    }
                }


            }


           

            return new SelectResponse<List<object>> { Result = model };
        }

        /// <summary>
        /// Returns an empty table whenever ReportId is 0, the report is not found, its query is
        /// empty, or IdColumn fails the pattern check.
        /// </summary>
        private async Task<DataTable> GetDataTableAsync(SelectRequest request, long ReportId, string IdColumn, long IdValue)
        {

            DataTable dt = new DataTable();
            string query = "";

            if (ReportId != 0)
            {
                var _reportManager = DependencyConfig.Resolve<IReportManager>();

                var reportinfo = await _reportManager.GetReportAsync(request, ReportId);

                if (reportinfo.Result != null)
                {
                    query = reportinfo.Result.ReportQuery;

                }

              

                // IdColumn must start with a letter or underscore and then hold only letters,
                // digits, underscores or dots, such as "u.id". Anything else skips the query.
                if (!String.IsNullOrEmpty(query) && Regex.IsMatch(IdColumn ?? "", @"^[A-Za-z_][A-Za-z0-9_\.]*$"))
                {
                    // The report query becomes a subquery aliased q. For a query "select id,name
                    // from users", IdColumn "id" and IdValue 42, this gives "select * from (select
                    // id,name from users)q where id=42". IdValue is a long, so its text is only an
                    // optional minus sign and digits.
                    query = "select * from (" + query + ")q where " + IdColumn+ "="+ IdValue;

                    var select = new Select()
                           .AllColumns()
                           .FromQuery(query);
                    List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
                    // The parameter list is empty because the id value is already written into the
                    // query text.
                    dt = await GetDataTableAsync(request, select, parameters);

                }

            }

            return dt;

        }

        #endregion

    }

}
