/*
 * Drop-down field provider for forms. Saving is passed to the form manager, and no join is added
 * to queries. Export turns the stored column list JSON into a portable list in which each column
 * carries its own exported report and a report unique id shared by all columns. Delete looks up
 * the field's stored columns by form property id and removes each row.
 */
using System.Text.Json;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class DropDownFormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            // The request, raw settings JSON and all three ids go to the form manager unchanged,
            // and its response is returned as is.
            return await _formManager.DropDownFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }
        public override Select Join(SelectRequest request, Select sql,string Table,string Column, long FormPropertyId)
        {
            // The sql passed in is not returned; callers get null for drop-down fields.
            return null;
        }

        /// <summary>
        /// A null jsonobj yields an empty string, not "[]".
        /// </summary>
        public async override Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            if(jsonobj != null)
            {
                List<Requests.DropDownColumn> deserializeObj = JsonHelper.DeserializeJson<List<Requests.DropDownColumn>>(jsonobj);
                List<Requests.DropDownColumn> dropDownList = new List<Requests.DropDownColumn>();
                // Result starts null, so ReportUniqueId falls back to "" when the list is empty or
                // the first column has ReportId 0. Example: columns with ReportIds 0 and 42 get
                // ReportUniqueId "", yet the second column still exports report 42 below.
                SelectResponse<Report> reportinfo = new SelectResponse<Report>();
                // The shared report unique id is taken only from the first column's report and
                // stamped on every column. Each column still exports its own report separately.
                if(deserializeObj.Count > 0 && deserializeObj[0].ReportId != 0)
                {
                    reportinfo = await _reportmanager.GetReportAsync(srequest, deserializeObj[0].ReportId);
                }
                string ReportUniqueId = reportinfo.Result == null ? "" : reportinfo.Result.UniqueId;
                foreach (var dropDwn in deserializeObj)
                {
                    SelectResponse<Analytics.Providers.Report> reportreq = new SelectResponse<Analytics.Providers.Report>();
                    // A column with ReportId 0 is not exported, so its ReportRequest stays null.
                    if(dropDwn.ReportId != 0)
                    {
                        reportreq = await _reportmanager.ExportReportAsync(srequest, dropDwn.ReportId, null);
                    }
                    
                    // Local ids are zeroed so import assigns new ones. Parent links keep their
                    // numeric values.
                    Requests.DropDownColumn dropDownReq = new Requests.DropDownColumn
                    {
                        DropDownColumnId = 0,
                        DocPropertyId = 0,
                        ColumnText = dropDwn.ColumnText,
                        ColumnValue = dropDwn.ColumnValue,
                        ControlId = 0,
                        IndexNumber = dropDwn.IndexNumber,
                        DropDownParentId = dropDwn.DropDownParentId,
                        ParentDocPropertyId = dropDwn.ParentDocPropertyId,
                        ReportId = 0,
                        ReportUniqueId = ReportUniqueId,
                        ReportRequest = reportreq.Result,
                        ColumnNumber = dropDwn.ColumnNumber,
                        EnableSelectOption = dropDwn.EnableSelectOption
                    };
                    // Columns are added in input order, one output per input, and IndexNumber is
                    // copied rather than recalculated.
                    dropDownList.Add(dropDownReq);
                }
                // A list with no columns serializes to "[]", unlike a null jsonobj.
                controljson = System.Text.Json.JsonSerializer.Serialize(dropDownList);
            }
            return controljson;
        }
        public async override Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                // The columns are looked up by form property id, so the caller does not need any
                // drop-down column ids.
                SelectResponse<List<DropDownColumn>> radioinfo = await _formManager.GetDropDownColumnsByFormPropertyIdAsync(srequest, FormPropertyId);
                // Every drop-down column of the field is deleted one at a time. A failure partway
                // leaves the earlier deletes done and returns an error response.
                if (radioinfo.Result != null && radioinfo.Result.Count > 0)
                {
                    foreach (var rdb in radioinfo.Result)
                    {
                        await _repository.DeleteAsync<Forms.Entities.DropDownColumnEntity>(arequest, rdb.DropDownColumnId);
                    }

                }
                // Success is also returned when no columns were found, so deleting a field that
                // has no stored columns does not fail.
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch (Exception ex)
            {
                // Only the exception message is passed back to the caller.
                return ActionResponse.CreateErrorResponse("error", ex.Message);
            }
        }
    }
}
