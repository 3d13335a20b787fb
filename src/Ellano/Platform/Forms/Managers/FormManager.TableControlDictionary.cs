/*
 * Turns the posted cells of a table control into row dictionaries inside the form object being
 * built. For each cell property, the value is read from Parameters by a column and row key,
 * formatted by its control type, converted when it is a date, and on create forms may be replaced
 * by number options. Each value is then filed under its row number in a SortedDictionary kept in
 * objDict under the table's DocPropertyName, so objDict is shared across cells and across the
 * recursive call made for a nested table. A missing drop-down value ends the walk with an error
 * response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;
using PropertySetting = Ellano.Platform.Forms.Infos.PropertySetting;
using CheckBoxColumn = Ellano.Platform.Forms.Infos.CheckBoxColumn;
using DropDownColumn = Ellano.Platform.Forms.Infos.DropDownColumn;
using AutoCompleteProperty = Ellano.Platform.Forms.Infos.AutoCompleteProperty;
using SeriesSetting = Ellano.Platform.Forms.Infos.SeriesSetting;

namespace Ellano.Platform.Forms.Managers
{
    /// <summary>
    /// Platform form manager
    /// </summary>
    /// <remarks>
    /// Forms Manage all the data related to form manangement, like form, section, control, sub form, linked form, auto complete and lookup
    /// </remarks>
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Assigning the form Properties relalted to Table control to the Dictionary Obect
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="formproperty"></param>
        /// <param name="Parameters"></param>
        /// <param name="objDict"></param>
        /// <param name="IsCreateForm"></param>
        /// <param name="TableFormProps"></param>
        /// <param name="FormInfo"></param>
        private async Task<ActionResponse<Dictionary<string, object>>> AssigningFormPropertiesToDictionaryAsync(SelectRequest srequest, SimpleFormProperty formproperty,
                   Dictionary<string, object> Parameters, IDictionary<string, object> objDict, bool IsCreateForm, List<SimpleFormProperty> TableFormProps, FormSaveObject FormInfo)
        {
            // Each entry of TableFormProps is one cell property of the table, with its own row
            // (PropertyTableRow) and column.
            foreach (var colRow in TableFormProps)
            {
                // The cell key joins the table property's column with this cell's row, so column 3
                // and row 2 give 3_2.
                var cellValKey = formproperty.PropertyTableColumn + "_" + colRow.PropertyTableRow;
                // The binder, cell dictionary and options are new for each cell, so nothing
                // carries over between cells except what is written into objDict or onto colRow.
                var tableBinder = new TableBinder();
                var newDictionary = new Dictionary<string, object>();
                var options = new NumberControlOptions();

                // A nested table control is handed to a recursive call over its own cell list with
                // the same objDict, and that call's response is returned at once, so cells after
                // it in this list are not reached.
                if (colRow.BaseDocSchemaType == BaseDocSchemaType.TableControl)
                    return await AssigningFormPropertiesToDictionaryAsync(srequest, colRow, Parameters, objDict, IsCreateForm, colRow.TableFormPros, FormInfo);

                // Cells with no posted value are skipped before anything is written.
                if (!Parameters.ContainsKey(cellValKey))
                    continue;

                if (!tableBinder.Prefixes.ContainsKey(cellValKey))
                    tableBinder.Prefixes.Add(cellValKey, Parameters[cellValKey]);

                // Setting name and ui-title property to dictionary key
                if (colRow.IsRequired)
                    newDictionary.Add(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), BaseDocSchemaHelper.PropertyBaseValue(colRow.PropertyTitle, false, ""));
                else
                    newDictionary.Add(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), colRow.PropertyTitle);

                // The first binder key ending with the row is used, and the cell key added above
                // ends with it. With key 3_2, splitting on row 2 leaves 3_, so the prefix becomes
                // 3-, which later keys such as 3-text and 3-value start with.
                var firstFromPrefix = tableBinder.Prefixes.FirstOrDefault(a => a.Key.EndsWith(colRow.PropertyTableRow));
                string[] words;
                var isControlsDate = false;
                var isSwitch = false;

                if (firstFromPrefix.Key !=null)
                    words = Regex.Split(firstFromPrefix.Key, colRow.PropertyTableRow);
                else
                    continue;

                var prefixKey = words[0].Replace('_', '-');

                // The control name is read from the binder under the bare row key; a cell with no
                // entry there is skipped.
                if (!tableBinder.Prefixes.ContainsKey(colRow.PropertyTableRow))
                    continue;

                // The date and switch flags come from that same control name; the switch flag
                // changes how the drop-down list is parsed below.
                isControlsDate = tableBinder.Prefixes[colRow.PropertyTableRow] == Controls.DateTimeControl.ToString();
                isSwitch = tableBinder.Prefixes[colRow.PropertyTableRow] == Controls.SwitchControl.ToString();

                // A control name no case matches leaves the value empty, which also keeps it out
                // of date conversion below.
                var value = "";

                switch (tableBinder.Prefixes[colRow.PropertyTableRow])
                {
                    case "LabelControl":
                        {
                            value = BaseDocSchemaHelper.PropertyDefaultValueNone(prefixKey + "text", "label", Parameters[cellValKey].ToString(), StringType.Label);
                            break;
                        }
                    case "CheckBoxControl":
                        {
                            // Selected items come from the prefix plus the row, for example 3-2,
                            // as a comma-separated list; without that key none are selected.
                            var checkedkey = prefixKey + "" + colRow.PropertyTableRow;
                            var checkTypeitems = new List<string>();

                            if (Parameters.ContainsKey(checkedkey))
                                checkTypeitems.AddRange(Parameters[checkedkey].ToString().SplitByComma());

                            // An empty default is passed as none.
                            var checkBoxVal = new List<string> { colRow.DefaultValue == "" ? "none" : colRow.DefaultValue };

                            value = BaseDocSchemaHelper.PropertyDefaultValueNone(Parameters[cellValKey], checkBoxVal, checkTypeitems);
                            break;
                        }
                    case "DropDownListControl":
                        {
                            // A drop-down needs its list under the prefix plus value; without it
                            // the whole call ends with a 500 error response, and cells handled
                            // earlier stay written in objDict.
                            var valueKey = prefixKey + "value";

                            if (Parameters.ContainsKey(valueKey))
                            {
                                var dps = new List<string>() { colRow.DefaultValue == "" ? "none" : colRow.DefaultValue };
                                var drop = new DropDown();

                                value = drop.GetDropDownValue(Parameters[valueKey].ToString().ToDropDownList(isSwitch),
                                    dps, colRow.IsAttachment);
                            }
                            else
                            {
                                return ActionResponse<Dictionary<string, object>>.CreateErrorResponse("500", "Drop down value is required");
                            }
                            break;
                        }
                    case "AutoCompleteControl":
                        {
                            if (Parameters.ContainsKey(cellValKey))
                                value = BaseDocSchemaHelper.PropertyDefaultValueNone(prefixKey + "text", "autocomplete", Parameters[cellValKey].ToString(), StringType.AutoComplete);
                            else
                                value = string.Empty;
                            break;
                        }
                    case "SerialControl":
                        {
                            // Series settings are read from objDict under
                            // AssemblyNames.SeriesSetting as a List<SeriesSetting>; with no such
                            // entry, or no match on PropertySettingId, the posted value is used.
                            objDict.TryGetValue(AssemblyNames.SeriesSetting, out object seriessettingList);

                            if (seriessettingList != null)
                            {
                                var seriesLists = (List<SeriesSetting>)seriessettingList;

                                if (seriesLists.Exists(x => x.PropertySettingId == colRow.PropertySettingId))
                                {
                                    var seriessetting = seriesLists.Find(x => x.PropertySettingId == colRow.PropertySettingId);
                                    // A series tied to a reference form property leaves the cell
                                    // empty.
                                    value = seriessetting.ReferenceFormPropertyId > 0 ? "" : BaseDocSchemaHelper.PropertyBaseValue(Parameters[cellValKey].ToString(), false, "");
                                    // A disabled series changes the title and default on colRow
                                    // itself, so the change stays in the caller's list.
                                    colRow.PropertyTitle = seriessetting.Enabled ? colRow.PropertyTitle : "System_FormPropertyName";
                                    colRow.DefaultValue = seriessetting.Enabled ? colRow.DefaultValue : "System_FormPropertyName";
                                }
                                else
                                {
                                    value = BaseDocSchemaHelper.PropertyBaseValue(Parameters[cellValKey].ToString(), false, "");
                                }
                            }
                            else
                            {
                                value = BaseDocSchemaHelper.PropertyBaseValue(Parameters[cellValKey].ToString(), false, "");
                            }
                            break;
                        }
                    case "TitleControl":
                        {
                            value = BaseDocSchemaHelper.PropertyDefaultValueNone(prefixKey + "text", "title", Parameters[cellValKey].ToString(), StringType.Title);
                            break;
                        }
                    case "PriceControl":
                        {
                            // Price cells also get number options from the local currency
                            // settings: its thousand separator, decimal digits and symbol.
                            value = BaseDocSchemaHelper.PropertyDefaultValueNone(Parameters[cellValKey], BaseDocSchemaHelper.PropertyBaseValue(colRow.DefaultValue, false, "", PropertyType.Price));
                            options = new NumberControlOptions { ThousandSeparator = AppConfig.Appsettings.LocalCurrency.ThousandSpearator, Precision = AppConfig.Appsettings.LocalCurrency.DecimalDigits, PrefixSymbol = (new ClaimsHelper()).GetCurrencySymbol(AppConfig.Appsettings.LocalCurrency.ISOAlphaCode, AppConfig.Appsettings.LocalCurrency.Symbol) };
                            break;
                        }
                    case "NumberControl":
                        {
                            value = BaseDocSchemaHelper.PropertyDefaultValueNone(Parameters[cellValKey], colRow.DefaultValue);
                            // Limits come from the cell when its CheckMinValue or CheckMaxValue
                            // flag is set, else from the table property; a cell with CheckMaxValue
                            // and MaxValue 10 in a table with MaxValue 100 gets Max 10.
                            options = new NumberControlOptions
                            {
                                Range = new NumberRange
                                {
                                    Min = colRow.CheckMinValue ? colRow.MinValue : formproperty.MinValue,
                                    Max = colRow.CheckMaxValue ? colRow.MaxValue : formproperty.MaxValue
                                }
                            };
                            break;
                        }
                    case "DocumentReferenceControl":
                    case "DropDownControl":
                        {
                            // The form property is loaded with only its DocProperty column; when
                            // it is not found the value stays empty.
                            var reqprop = new SelectRequest();
                            reqprop.Filter(Exp.Eq(PropertySetting.Property.FormPropertyId.ToString(), colRow.FormPropertyId));
                            reqprop.Columns = PropertySetting.Property.DocProperty.ToString();
                            var instance = await GetFormPropertyAsync(reqprop, colRow.DocPropertyId, colRow.FormId);

                            if (instance.Result != null)
                            {
                                value = BaseDocSchemaHelper.PropertyDefaultValueNone(Parameters[cellValKey].ToString(), colRow.DefaultValue);

                                if (tableBinder.Prefixes["DropDownControl"] == Controls.DocumentReferenceControl.ToString() && Parameters.ContainsKey(prefixKey + "value"))
                                {
                                    var drop = new DropDown { DocPropertyName = instance.Result.DocProperty.DocPropertyName };
                                    value = drop.GetDropDownValue(Parameters[prefixKey + "value"].ToString(), new List<string> { "none" }, false);
                                }
                            }

                            break;
                        }
                }

                // A value counts as a date when either the cell's control type name or the
                // binder's control name is a date-time control.
                var iscontroltypedate = BaseDocSchemaHelper.IsControlsDate(colRow.ControlProperty.ControlTypeName);
                // Empty values stay as empty strings; dates are converted with the time zone
                // offset of the form header, the create flag and the property type.
                var valueObject = (value == "") ? "" : (iscontroltypedate == false && isControlsDate == false) ? value :
                    BaseDocSchemaHelper.ConvertToDateAndTime(value, colRow.DefaultValue, iscontroltypedate, CommonMethods.GetTimeZoneOffset(FormInfo.Header.DateTimeOffset), IsCreateForm, colRow.PropertyType);

                object valueDict;
                if (iscontroltypedate || isControlsDate)
                {
                    var outString = value != "" ? JsonConvert.Serialize(valueObject) : string.Empty;
                    valueDict = JsonConvert.DeSerializeAnonymousType(outString, Activator.CreateInstance(valueObject.GetType()));
                }
                else
                    valueDict = valueObject;

                // Both branches leave the value under the property name, replacing the title
                // stored earlier in this cell's dictionary.
                if (cellValKey == formproperty.PropertyTableColumn + "_1" && TableFormProps.Count == 1)
                {
                    if (!newDictionary.ContainsKey(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)))
                    {
                        newDictionary.Add(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), valueObject);
                    }
                    else
                    {
                        newDictionary[BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)] = valueObject;
                    }
                }
                else
                {
                    newDictionary[BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)] = valueObject;
                }

                if (IsCreateForm)
                {
                    // On create forms a text box takes the options posted in FormInfo.Data under
                    // the cell key plus AssemblyNames.Options; without them, a Number control
                    // takes the options built above, in place of the value.
                    if (colRow.PropertyType == PropertyType.TextBox)
                    {
                        if (FormInfo.Data.ContainsKey(cellValKey + AssemblyNames.Options))
                        {
                            if (newDictionary.ContainsKey(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)))
                            {
                                newDictionary[BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)] = FormInfo.Data[cellValKey + AssemblyNames.Options];
                            }
                            else
                            {
                                newDictionary.Add(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), FormInfo.Data[cellValKey + AssemblyNames.Options]);
                            }
                        }
                        else
                        {
                            if (colRow.ControlPropertyName == AssemblyNames.Number)
                            {
                                if (newDictionary.ContainsKey(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)))
                                {
                                    newDictionary[BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)] = options;
                                }
                                else
                                {
                                    newDictionary.Add(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), options);
                                }
                            }
                        }
                    }

                    // Only the price branch sets a precision, so with 2 decimal digits a price
                    // text box ends with the currency options, even over options taken from
                    // FormInfo.Data.
                    if (colRow.PropertyType == PropertyType.TextBox && options.Precision > 0)
                    {
                        if (newDictionary.ContainsKey(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)))
                        {
                            newDictionary[BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName)] = options;
                        }
                        else
                        {
                            newDictionary.Add(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), options);
                        }
                    }
                }

                // The attributes entry must be a Dictionary<string, object>, or the cast throws;
                // only a non-null DropDownId is copied.
                if (Parameters.ContainsKey(cellValKey + AssemblyNames.Attributes))
                {
                    var a = Parameters[cellValKey + AssemblyNames.Attributes];
                    var attri = (Dictionary<string, object>)a;
                    var s = attri.TryGetValue(AssemblyNames.DropDownId, out object value1);
                    if (value1 != null)
                        newDictionary.Add(AssemblyNames.DropDownId, value1);
                }

                // The data bound entry is copied as posted.
                if (Parameters.ContainsKey(cellValKey + AssemblyNames.DataBound))
                    newDictionary.Add(AssemblyNames.DataBound, Parameters[cellValKey + AssemblyNames.DataBound]);

                var tableRows = new SortedDictionary<int, Dictionary<string, object>>();
                // An existing entry is cast to the row map, so whatever is stored under the
                // table's name must already be a SortedDictionary<int, Dictionary<string,
                // object>>.
                if (objDict.ContainsKey(formproperty.DocPropertyName))
                {
                    tableRows = (SortedDictionary<int, Dictionary<string, object>>)objDict[formproperty.DocPropertyName];
                    if (colRow.PropertyTableColumn == 1)
                        objDict[formproperty.DocPropertyName] = newDictionary;
                }
                else
                {
                    objDict.Add(formproperty.DocPropertyName, newDictionary);
                }

                // Rows are keyed by the row number parsed from PropertyTableRow, which must be
                // numeric. A second cell in row 2 joins the dictionary the first one created, and
                // a property name repeated within a row makes Add throw.
                if (tableRows.ContainsKey(Convert.ToInt32(colRow.PropertyTableRow)))
                {
                    tableRows[Convert.ToInt32(colRow.PropertyTableRow)].Add(BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), valueObject);
                }
                else
                {
                    tableRows.Add(Convert.ToInt32(colRow.PropertyTableRow), new Dictionary<string, object> { { BaseDocSchemaHelper.FormatPropertyName(colRow.DocPropertyName), valueObject } });
                }

                // Every path ends with objDict holding the row map under the table's name,
                // replacing any cell dictionary written above, so the next cell can cast it.
                if (!objDict.ContainsKey(formproperty.DocPropertyName))
                {
                    objDict.Add(formproperty.DocPropertyName, tableRows);
                    objDict[formproperty.DocPropertyName] = tableRows;
                }
                else
                {
                    objDict[formproperty.DocPropertyName] = tableRows;
                }
            }

            // The response carries objDict, which the caller also sees changed.
            return ActionResponse<Dictionary<string, object>>.CreateSuccessResponse("Success", objDict);

        }

    }
}
