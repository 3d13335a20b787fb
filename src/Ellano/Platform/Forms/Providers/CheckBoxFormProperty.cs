/*
 * Handles a check box form property, whose options are stored as check box column rows. Saving is
 * passed to the form manager. JoinAsync adds the option's display text to a query, but only when
 * the property's options allow multiple choices. Export rewrites the option list as JSON without
 * row ids, keeping each option's control only through its unique id. Delete removes every option
 * row that belongs to the form property, one row at a time.
 */
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Providers
{
    public class CheckBoxFormProperty : FormProperty
    {
        public override async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return await _formManager.CheckBoxFormPropertySaveAsync(request, obj, DocPropertyId, FormPropertyId, FormId);
        }
        public async override Task<Ellano.Data.Sql.Select> JoinAsync(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            // Options are keyed by doc property, so the form property is loaded first only to get
            // its DocPropertyId.
            SelectResponse<Infos.FormProperty> formpropertyinfo = await _formManager.GetFormPropertyAsync(request, FormPropertyId);
            SelectResponse<List<Infos.CheckBoxColumn>> checkboxinfo = await _formManager.GetCheckBoxColumnbydocpropidAsync(request, formpropertyinfo.Result.DocPropertyId);
            if (checkboxinfo.Result != null && checkboxinfo.Result.Count > 0)
            {
                // Only the first option's IsMultiple decides whether to join. For Table "t" and
                // Column "status", the query selects checkboxcolumns_status.columntext as
                // status_Text and left joins ellanoforms_checkboxcolumns on checkboxcolumnId =
                // t.status. The per-column alias keeps joins for several check box properties in
                // one query from clashing.
                if (checkboxinfo.Result[0].IsMultiple)
                {
                    sql.Columns("checkboxcolumns_" + Column + ".columntext as " + Column + "_Text");
                    Exp onexpression = Exp.EqColumns("checkboxcolumns_" + Column + ".checkboxcolumnId", Table + "." + Column);
                    sql.LeftOuterJoin("ellanoforms_checkboxcolumns as checkboxcolumns_" + Column, onexpression);
                }
            }
           
            // When there are no options or the first is not multiple, the query comes back
            // unchanged.
            return sql;
        }
        public async override Task<string> ExportAsync(SelectRequest srequest, string jsonobj, bool IsDuplicateForm)
        {
            string controljson = "";
            List<Requests.CheckBoxColumn> deserializeObj = JsonHelper.DeserializeJson<List<Requests.CheckBoxColumn>>(jsonobj);

            List<Requests.CheckBoxColumn> chkboxList = new List<Requests.CheckBoxColumn>();
            List<Requests.CheckBoxColumn> dropDownReqForJson = new List<Requests.CheckBoxColumn>();
            foreach(Requests.CheckBoxColumn dropDwn in deserializeObj)
            {
                // Options without a control skip the lookup and get an empty unique id.
                string controluniqueid = "";
                if(dropDwn.ControlId !=0)
                {
                    SelectResponse<Control> controlinfo = await _formManager.GetControlAsync(srequest, dropDwn.ControlId);
                    controluniqueid = controlinfo.Result != null ? controlinfo.Result.ControlUniqueId : "";
                }
                // CheckBoxColumnId and ControlId are zeroed. Text, value, IndexNumber, IsMultiple
                // and IsSwitch are copied, and the control is identified only by Controluniqueid.
                Requests.CheckBoxColumn checkboxReq = new Requests.CheckBoxColumn
                {
                    CheckBoxColumnId = 0,
                    ColumnText = dropDwn.ColumnText,
                    ColumnValue = dropDwn.ColumnValue,
                    ControlId = 0,
                    IndexNumber = dropDwn.IndexNumber,
                    IsMultiple = dropDwn.IsMultiple,
                    Controluniqueid = controluniqueid,
                    IsSwitch = dropDwn.IsSwitch

                };
                chkboxList.Add(checkboxReq); 
            }
            // The list keeps the input order, so an empty input serializes to "[]".
            controljson = System.Text.Json.JsonSerializer.Serialize(chkboxList);
            return controljson;
        }
        public override async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(arequest);
                SelectResponse<List<Infos.CheckBoxColumn>> checkboxinfo = await _formManager.GetCheckBoxColumnByFormPropertyIdAsync(srequest, FormPropertyId);
                if (checkboxinfo.Result != null && checkboxinfo.Result.Count > 0)
                {
                    // Deletes run in sequence. The first exception stops the loop, and the catch
                    // below turns it into an error response.
                    foreach (Infos.CheckBoxColumn chk in checkboxinfo.Result)
                    {
                        await _repository.DeleteAsync<CheckBoxColumnEntity>(arequest, chk.CheckBoxColumnId);
                    }
                }
                return ActionResponse.CreateSuccessResponse("success");
            }
            catch (Exception e)
            {
                return ActionResponse.CreateErrorResponse("error", e.Message);
            }
        }
    }
}
