/*
 * Handles a radio box form property, whose options are read and deleted as drop-down column rows.
 * Saving is passed to the form manager, and the join hook adds nothing. Export turns the stored
 * option list into JSON with row ids zeroed and each control referenced by its unique id. Delete
 * removes every drop-down column row found for the form property.
 */
using Ellano.Core.Helpers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class RadioBoxFormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)    
        {
            return await _formManager.RadioBoxFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }
        /// <summary>
        /// No join is added for radio boxes, and null is returned instead of the query that was
        /// passed in.
        /// </summary>
        public override Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            return null;
        }
        public override async Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            // The settings JSON is read as a list of drop-down columns, the same shape that is
            // written back out.
            List<Requests.DropDownColumn> deserializeObj = JsonHelper.DeserializeJson<List<Requests.DropDownColumn>>(jsonobj);

            List<Requests.DropDownColumn> dropDownList = new List<Requests.DropDownColumn>();
            List<Requests.DropDownColumn> dropDownReqForJson=new List<Requests.DropDownColumn>();
            foreach (Requests.DropDownColumn dropDwn in deserializeObj)
            {
                // Options without a control skip the lookup and get an empty unique id.
                string controluniqueid = "";
                if (dropDwn.ControlId != 0)
                {
                    SelectResponse<Control> controlinfo = await _formManager.GetControlAsync(srequest, dropDwn.ControlId);
                    controluniqueid = controlinfo.Result != null ? controlinfo.Result.ControlUniqueId : "";
                }
                // DropDownColumnId and ControlId are zeroed, while DropDownParentId and
                // ParentDocPropertyId are copied as they are. Text, value and IndexNumber keep the
                // option's label, stored value and order.
                Requests.DropDownColumn dropDownReq = new Requests.DropDownColumn
                {
                    DropDownColumnId = 0,
                    ColumnText = dropDwn.ColumnText,
                    ColumnValue = dropDwn.ColumnValue,
                    ControlId = 0,
                    IndexNumber = dropDwn.IndexNumber,
                    DropDownParentId = dropDwn.DropDownParentId,
                    ParentDocPropertyId = dropDwn.ParentDocPropertyId,
                    ControlUniqueId = controluniqueid
                };
                dropDownList.Add(dropDownReq);
            }
            // Options are serialized in input order, and an empty list becomes "[]".
            controljson = System.Text.Json.JsonSerializer.Serialize(dropDownList);
            return controljson;
        }
        public override async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                // Radio options are fetched with the drop-down column query, so each one is
                // removed as a DropDownColumnEntity by its DropDownColumnId.
                SelectResponse<List<Infos.DropDownColumn>> radioinfo = await _formManager.GetDropDownColumnsByFormPropertyIdAsync(srequest, FormPropertyId);
                if (radioinfo.Result != null && radioinfo.Result.Count > 0)
                {
                    foreach (Infos.DropDownColumn rdb in radioinfo.Result)
                    {
                        await _repository.DeleteAsync<DropDownColumnEntity>(arequest, rdb.DropDownColumnId);
                    }
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch (Exception e)
            {
                // Any failure is returned as an error response with the exception message; deletes
                // that already ran are not undone here.
                return ActionResponse.CreateErrorResponse("error", e.Message);
            }
        }
    }
}
