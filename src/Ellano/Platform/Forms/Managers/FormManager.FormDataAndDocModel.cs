/*
 * Loads a stored form and fills each control's value from one record of the form's doc type table.
 * GetFormDataAsync fetches the form, its doc type and the record row, then hands the parsed
 * FormJson to CreateDocModel, which changes it in place and is serialized back into the form.
 * CreateDocModel reads only the first row of the table it is given. It turns each control's raw
 * column value into the shape that control type expects, and some types need extra report, tag or
 * file lookups. Sub-forms call GetFormDataAsync again for each child record, so the two methods
 * recurse through nested forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Files;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using ResponseStatus = Ellano.Platform.Data.ResponseStatus;
using DataTable = System.Data.DataTable;
using Form = Ellano.Platform.Forms.Infos.Form;
using DocType = Ellano.Platform.Forms.Infos.DocType;
using TagItem = Ellano.Platform.Forms.Infos.TagItem;
using GroupWiseTag = Ellano.Platform.Forms.Infos.GroupWiseTag;
using AutoCompleteProperty = Ellano.Platform.Forms.Infos.AutoCompleteProperty;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// A form with its FormJson filled from one record of its doc type table. A record id of 0,
        /// or a record not found, gives the form as stored.
        /// </summary>
        public async Task<SelectResponse<Form>> GetFormDataAsync(SelectRequest srequest, long FormId, long RecordId)
        {
            // A fresh request carries only the caller's transaction and identity into the form
            // lookup and the record query.
            var request = new SelectRequest(srequest.Transaction) { Identity = srequest.Identity };
            var formRes = await GetFormAsync(request, FormId);
            var form = formRes.Result;
            // Each guard returns the stored form unchanged: no form, a record id of 0, no FormJson
            // to fill, or no primary key column to match the record on.
            if (form == null || RecordId == 0 || string.IsNullOrEmpty(form.FormJson) || string.IsNullOrEmpty(form.PrimaryKeyColumn))
                return formRes;

            var docType = await doctypeManager.GetDocTypeAsync(new SelectRequest(srequest.Transaction) { Identity = srequest.Identity }, form.DocTypeId);
            if (docType.Result == null)
                return formRes;

            // Selects every column of the record whose primary key equals RecordId; only the first
            // returned row is used later.
            var sql = new Select(docType.Result.DocTypeTableName).AllColumns().Where(Exp.Eq(form.PrimaryKeyColumn, RecordId));
            DataTable dt = await GetDataTableAsync(request, sql);
            if (dt == null || dt.Rows.Count == 0)
                return formRes;

            // CreateDocModel changes formJson in place, so its returned dictionary is not needed
            // here. The fresh cascading list lets it record parents missing from this record, but
            // that list is then dropped.
            var formJson = JsonHelper.DeserializeJson<FormJson>(form.FormJson);
            await CreateDocModel(formJson, dt, request, form.PrimaryKeyColumn, RecordId, new List<Infos.CascadingAutocomplete>());
            // Re-serialized with System.Text.Json, so the caller gets the filled values inside
            // FormJson rather than as separate fields. Pk_Value tells the caller which record the
            // values came from.
            form.FormJson = System.Text.Json.JsonSerializer.Serialize(formJson);
            form.Pk_Value = RecordId;
            return formRes;
        }

        /// <summary>
        /// Fills property values across all sections from dt.Rows[0] and returns a one-entry
        /// dictionary keyed by the same JsonData instance. Its value is cascProps, the caller's
        /// list with any cascading configs whose parent column was absent appended. An empty dt
        /// makes every Rows[0] read throw; bound properties are then skipped.
        /// </summary>
        public async Task<Dictionary<FormJson, List<Infos.CascadingAutocomplete>>> CreateDocModel(FormJson JsonData, DataTable dt, SelectRequest srequest, string PkColumn, long PKId, List<Infos.CascadingAutocomplete> cascProps)
        {
            var dictionary = new Dictionary<FormJson, List<Infos.CascadingAutocomplete>>();
            // Used only by the SubForm branch to find the child form's doc type.
            var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();

            foreach (var section in JsonData.Sections)
            {
                foreach (var property in section.FormProperties)
                {
                    // Properties bound to a column get their value from the record. Unbound ones
                    // are handled by control type: SubForm, Tag, and FileDragNDrop.
                    if (!string.IsNullOrEmpty(property.DocPropertyName))
                    {
                        if (property.DocPropertyName.ToLower() == null)
                            continue;
                        
                        try {
                            // Column names are looked up in lower case. If the column is missing
                            // the read throws, and the property is skipped with its Value left as
                            // it was. The raw string set here stays as the value whenever a
                            // control branch below fails.
                            property.Value = dt.Rows[0][property.DocPropertyName.ToLower()].ToString(); 
                        }
                        catch (Exception ex) {
                            var excep = ex;
                            continue;
                        } //null value in database has two mean: it can be null or empty, and here we don't know.

                        if (property.ControlName == "AutoComplete")
                        {
                            try
                            {
                                // The stored id is converted to Int64 unless the property's data
                                // type is String. An empty value, from a database null, fails that
                                // conversion, so the catch keeps the raw empty string from above.
                                var type = "System.Int64";
                                if (property.DataTypeId == (long)Ellano.Data.Enums.DataType.String) type = "System.String";
                                var dbValue = dt.Rows[0][property.DocPropertyName.ToLower()].ToString();
                                var value = Convert.ChangeType(dbValue, Type.GetType(type));
                                var textValue = "";
                                var additionalDataValue = "";
                                var autocompleteInfo = new AutoCompleteProperty();
                                var autocompleteObject = JsonHelper.DeserializeJson<AutoCompleteProperty>(property.ControlJsonText);
                                if (autocompleteObject != null && textValue == "")
                                {
                                    var dynamicFilters = new List<DynamicFilters>();
                                    dynamicFilters.Add(
                                        new DynamicFilters()
                                        {
                                            ParameterName = autocompleteObject.AutoCompleteIdColumn,
                                            ParameterValue = value.ToString(),
                                            ExpOp = (int)Exp.Op.Eq
                                        });
                                    // Runs the autocomplete's report filtered to rows whose id
                                    // column equals the stored value. The display text and
                                    // optional additional data are taken from the first row.
                                    SelectResponse<dynamic> res = await GetDynamicReportDataAsync(srequest, autocompleteObject.ReportId, dynamicFilters);
                                    if (res.Status == ResponseStatus.Successful && res.Result.Data != "")
                                    {
                                        var dtAutocompleteInfo = (DataTable)JsonConvert.DeserializeObject(res.Result.Data, typeof(DataTable));
                                        if (dtAutocompleteInfo.Rows.Count > 0)
                                            textValue = dtAutocompleteInfo.Rows[0][autocompleteObject.AutoCompleteTextColumn.ToLower()].ToString();
                                        // An additional data column that is empty or the literal
                                        // text "null" is treated as not configured.
                                        if (dtAutocompleteInfo.Rows.Count > 0 && !string.IsNullOrEmpty(autocompleteObject.AdditionalDataColumn) && autocompleteObject.AdditionalDataColumn != "null")
                                        {
                                            additionalDataValue = dtAutocompleteInfo.Rows[0][autocompleteObject.AdditionalDataColumn.ToLower()].ToString();
                                        }
                                    }
                                }
                                // If the report gives no text, it falls back to a
                                // "<DocPropertyName>_text" column in the record itself. For a
                                // property named City, that column is City_text.
                                if (textValue == "")
                                    textValue = dt.Rows[0][$"{property.DocPropertyName}{"_Text".ToLower()}"].ToString();
                                // The AutoCompleteProperty fields are reused to carry values, not
                                // column names: the stored id, its display text and the additional
                                // data. That object becomes the property's value.
                                autocompleteInfo.AutoCompleteIdColumn = dbValue;
                                autocompleteInfo.AutoCompleteTextColumn = textValue;
                                autocompleteInfo.AdditionalDataColumn = additionalDataValue;
                                property.Value = System.Text.Json.JsonSerializer.Serialize(autocompleteInfo);
                            }
                            catch (Exception ex)
                            {
                                var excep = ex;
                            }
                        }
                        else if (property.ControlName == "DatePicker")
                        {
                            try
                            {
                                // Parsed with the current culture and re-emitted as year/month/day
                                // hours:minutes:seconds. A null or unparsable value fails here and
                                // keeps the raw string.
                                var date = Convert.ToDateTime(dt.Rows[0][property.DocPropertyName.ToLower()].ToString());
                                property.Value = date.ToString("yyyy/MM/dd HH:mm:ss");
                            }
                            catch (Exception ex)
                            {
                                var excep = ex;
                            }
                        }
                        else if (property.ControlName == "CascadingAutocomplete")
                        {
                            try
                            {
                                var cascAuto = new Infos.CascadingAutocomplete();
                                // A database null cannot be converted to Int64, so a missing value
                                // leaves the raw string in place.
                                var reportColumnValueId = Convert.ToInt64(dt.Rows[0][property.DocPropertyName.ToLower()]);
                                var reportColumnValue = "";
                                var cascCntrl = JsonHelper.DeserializeJson<Requests.CascadingAutocomplete>(property.ControlJsonText);
                                if (cascCntrl != null && reportColumnValue == "")
                                {
                                    var dynamicFilters = new List<DynamicFilters>();
                                    dynamicFilters.Add(
                                        new DynamicFilters()
                                        {
                                            ParameterName = cascCntrl.ReportColumnValue, // ReportColumnValue means ReportColumnName altually. I know it's confusing.
                                            ParameterValue = reportColumnValueId.ToString(),
                                            ExpOp = (int)Exp.Op.Eq
                                        });
                                    // The report is filtered on the column named by
                                    // ReportColumnValue. The display text is read from the
                                    // ReportColumnText column of the first row.
                                    SelectResponse<dynamic> res = await GetDynamicReportDataAsync(srequest, cascCntrl.ReportId, dynamicFilters);
                                    if (res.Status == ResponseStatus.Successful && res.Result.Data != "")
                                    {
                                        var dtReportColumnValue = (DataTable)JsonConvert.DeserializeObject(res.Result.Data, typeof(DataTable));
                                        if (dtReportColumnValue.Rows.Count > 0)
                                            reportColumnValue = dtReportColumnValue.Rows[0][cascCntrl.ReportColumnText.ToLower()].ToString();
                                    }
                                }
                                
                                // The cascading configuration gives the parent property's id, and
                                // the parent form property gives the column its value is stored
                                // in.
                                var cascAutoProperties = await GetCascadingAutoCompleteByFormPropertyIdAsync(srequest, property.FormPropertyId);
                                var parentFormProperty = await GetFormPropertyAsync(srequest, cascAutoProperties.Result.ParentFormPropertyId);

                                // If the parent's column is in this record, its stored value goes
                                // into ReportColumnText. Otherwise the configuration is passed
                                // back through cascProps so the caller can resolve the parent.
                                var isparentFormPropertyNameExists = dt.Columns.Contains(parentFormProperty.Result.DocPropertyName.ToLower());
                                var reportColumnText = "";
                                if (isparentFormPropertyNameExists == true)
                                    reportColumnText = dt.Rows[0][parentFormProperty.Result.DocPropertyName.ToLower()].ToString();
                                else
                                {
                                    cascProps.Add(cascAutoProperties.Result);
                                }

                                cascAuto.ReportColumnValueId = reportColumnValueId;
                                cascAuto.ReportColumnValue = reportColumnValue;
                                cascAuto.ParentFormPropertyId = cascAutoProperties.Result.ParentFormPropertyId;
                                cascAuto.ReportColumnText = reportColumnText;

                                property.Value = System.Text.Json.JsonSerializer.Serialize(cascAuto);
                            }
                            catch (Exception ex)
                            {
                                var excep = ex;
                            }
                        }

                        else if (property.ControlName == "Select2")
                        {
                            try
                            {
                                var selectItemValues = dt.Rows[0][property.DocPropertyName.ToLower()].ToString();
                                // "0" means nothing is selected; the value then stays "0" from the
                                // initial read.
                                if (selectItemValues != "0") //null and zero are the same
                                {
                                    // Ids and texts are stored pipe-separated in parallel columns.
                                    // For example, ids "3|7" with texts "Red|Blue" give
                                    // [{id:"3",text:"Red"},{id:"7",text:"Blue"},"3|7"]. The
                                    // original joined id string is appended as the last element.
                                    var selectItemTexts = dt.Rows[0][$"{property.DocPropertyName}{"_text".ToLower()}"].ToString().Split('|');
                                    var values = selectItemValues.Split('|');
                                    var list = new List<object>();
                                    var counter = 0;
                                    foreach (var value in values)
                                    {
                                        var item = new { id = value, text = selectItemTexts[counter] };
                                        list.Add(item);
                                        counter++;
                                    }
                                    list.Add(selectItemValues);
                                    property.Value = System.Text.Json.JsonSerializer.Serialize(list);
                                }
                            }
                            catch (Exception ex)
                            {
                                var excep = ex;
                            }
                        }
                        else if (property.ControlName == "FileDragNDrop")
                        {
                            try
                            {
                                // The column holds the id used to look up the stored document.
                                // When that document exists, the property's value becomes this
                                // record's key PKId; otherwise it keeps the raw column value.
                                dynamic directoryId = dt.Rows[0][property.DocPropertyName.ToLower()];
                                var docResult = await fileManager.GetDocumentAsync(srequest, directoryId);

                                if (docResult.Result != null)
                                    property.Value = PKId;
                            }
                            catch (Exception exc)
                            {

                            }
                        }
                    }


                    else if (property.ControlName == "SubForm")
                    {
                        // Reached only for properties without a DocPropertyName. Sub-form data
                        // goes into ControlJsonText, not Value.
                        Requests.SubForm subform = null;
                        if (!string.IsNullOrEmpty(property.ControlJsonText))
                        {
                            subform = JsonHelper.DeserializeJson<Requests.SubForm>(property.ControlJsonText);
                        }
                        if (subform != null)
                        {
                            var parameters = new List<Parameter>();

                            long formid = subform.ChildFormId;

                            // Starts each fill with an empty child list, so forms stored in
                            // ControlJsonText are replaced, not added to.
                            subform.FormInfo = new List<Form>();

                            // The child form's DocTypeId is read through a subquery on
                            // ellanoforms_forms, and only the first matching doc type is used.
                            var exp = Exp.Eq(Form.Property.FormId.ToString(), formid);

                            var sqlBuilder = new Select("ellanoforms_forms")
                                        .Where(exp)
                                        .Columns(nameof(Form.Property.DocTypeId));

                            // Limits the doc type query to the child form's doc type through a
                            // subquery on the forms table.
                            srequest.Filter(Exp.InQuery(DocType.Property.DocTypeId.ToString(), sqlBuilder));
                            var resDocType = await docTypeManager.GetDocTypesAsync(srequest);
                            var docType = resDocType.Result.FirstOrDefault();
                            if (docType != null)
                            {
                                // Child rows are matched by a column with the same name as the
                                // parent's primary key column, holding the parent's key PKId. The
                                // child table therefore needs that column.
                                var sqlB = new Select(docType.DocTypeTableName)
                                                .AllColumns()
                                                .Where(Exp.Eq(PkColumn, PKId));

                                parameters.Add(new Parameter("@" + PkColumn, PKId));
                                try
                                {
                                    var dtRes = await GetDataTableAsync(srequest, sqlB.ToString(), parameters);
                                    if (dtRes != null)
                                    {
                                        if (dtRes.Rows.Count > 0)
                                        {
                                            {
                                                foreach (DataRow row in dtRes.Rows)
                                                {
                                                    // Each child record is loaded through
                                                    // GetFormDataAsync, which runs CreateDocModel on the
                                                    // child form. Nested sub-forms are filled the same
                                                    // way, one level at a time.
                                                    var subformRecordId = row[docType.PrimaryKeyColumn.ToString()].ToString();
                                                    var frmRes = await GetFormDataAsync(srequest,
                                                       formid, Convert.ToInt64(subformRecordId));

                                                    // A form equal to one already in the list is not
                                                    // added twice.
                                                    if (!subform.FormInfo.Contains(frmRes.Result)) subform.FormInfo.Add(frmRes.Result);

                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With no child records, one form is loaded with
                                            // record id 0, which returns the child form as stored.
                                            // This gives the control one empty entry to show.
                                            var frmRes = await GetFormDataAsync(srequest, formid, 0);
                                            if (!subform.FormInfo.Contains(frmRes.Result)) subform.FormInfo.Add(frmRes.Result);
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                }
                            }

                            // Written even when the doc type or the query is missing or fails, so
                            // FormInfo is then empty.
                            property.ControlJsonText = System.Text.Json.JsonSerializer.Serialize(subform);
                        }

                    }

                    else if (property.ControlName == "Tag")
                    {
                        try
                        {
                            // Tags are linked to the record by its primary key value, read from
                            // the record row.
                            dynamic refId = dt.Rows[0][PkColumn.ToLower()];
                            var exp = Exp.Eq(TagItem.Property.RefId.ToString(), refId);
                            srequest.Filter(exp);
                            var tagManager = DependencyConfig.Resolve<ITagManager>();

                            var resTagItems = await tagManager.GetTagItemsByRefIdAsync(srequest, refId);
                            var resGroupWiseTags = await tagManager.GetGroupWiseTagAsync(srequest, refId);
                            var tgItems = new List<TagItem>();
                            var grWiseTag = new List<GroupWiseTag>();

                            // Each group-wise tag is copied into a typed GroupWiseTag with its id,
                            // ref id, group and installed app.
                            foreach (dynamic grtg in resGroupWiseTags.Result)
                            {
                                var grpWiseTag = new GroupWiseTag
                                {
                                    GroupWiseTagId = grtg.GroupWiseTagId,
                                    RefId = grtg.RefId,
                                    TagGroupId = grtg.TagGroupId,
                                    InstalledAppId = grtg.InstalledAppId

                                };
                                grWiseTag.Add(grpWiseTag);
                            }

                            if (resTagItems.Result != null)
                            {

                                foreach (dynamic tag in resTagItems.Result)
                                {
                                    // SectionId comes from the section being walked, not from the
                                    // tag data.
                                    var tgItem = new TagItem
                                    {
                                        TagItemId = tag.TagItemId,
                                        TagId = tag.TagId,
                                        TagName = tag.TagName,
                                        SectionId = section.SectionId,
                                        TagCategoryId = tag.TagCategoryId,
                                        TagGroupId = tag.TagGroupId,
                                        ParentRootId = tag.ParentRootId
                                    };
                                    tgItems.Add(tgItem);
                                }
                            }

                            // All tag items are attached to the first group-wise tag only. With no
                            // group-wise tags the items are dropped and the value becomes an empty
                            // JSON array.
                            if (grWiseTag.Count > 0)
                            {
                                grWiseTag[0].TagItems = tgItems;
                            }

                            var sjson = System.Text.Json.JsonSerializer.Serialize(grWiseTag);
                            property.Value = sjson;
                        }
                        catch (Exception exp)
                        {

                        }
                    }
                    else
                    {
                        if (property.ControlName == "FileDragNDrop")
                        {
                            try
                            {
                                // An unbound FileDragNDrop gets the record's primary key cell
                                // itself as its value, not a string.
                                property.Value = dt.Rows[0][PkColumn.ToLower()];
                            }
                            catch (Exception exc)
                            {

                            }
                        }
                    }
                }
            }

            // The dictionary always holds exactly one entry: the changed JsonData and the
            // cascading list.
            dictionary.Add(JsonData, cascProps);
            return dictionary;
        }
        
    }
}
