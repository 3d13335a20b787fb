/*
 * Saves new forms, either directly or from an import, and exports and imports forms as XML. It
 * URL-encodes stored form script text that contains '$' or '@'. It orders cascading autocomplete
 * properties so that each parent comes before its dependants, and rebuilds a form's stored JSON
 * and save object, caching the save object per tenant. Duplicate hidden-field properties are
 * removed with one SQL query inside a request transaction, and the JSON of each affected form is
 * rebuilt afterwards. Export serializes the result of BuildFormRequestAsync. Import deserializes a
 * file into the same FormExport shape and hands it to the ImportFormAsync overload.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text.Json;
using Ellano.Data;

using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Managers
{
    partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Both save entry points funnel into SaveNewFormAsync. This one passes false as the third
        /// argument, and the import variant below passes true.
        /// </summary>
        [ActionMethod(ApiName = "save new form", AppName = "platform",Description = "save new form", UniqueName = "ellano_forms_save_new_form", MethodName = "saveasnewform", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<Form>> SaveAsNewFormAsync(ActionRequest request, Requests.Form obj)
        {
            return await SaveNewFormAsync(request, obj, false);
        }

        public async Task<ActionResponse<Form>> SaveAsNewFormFromImportAsync(ActionRequest request, Requests.Form obj)
        {
            return await SaveNewFormAsync(request, obj, true);
        }

        /// <summary>
        /// Changes nothing when JsText is null or contains neither '$' nor '@'. Otherwise it
        /// re-reads the FormEntity by FormId, replaces only its JsText with the encoded value and
        /// saves it through the same action request.
        /// </summary>
        private async Task UpdateFormJsTextAsync(ActionRequest arequest, long FormId, string JsText)
        {
            if (JsText != null)
            {
                var isdangerous = JsText.Contains('$') || JsText.Contains('@');
                if (isdangerous)
                {
                    // UrlEncode escapes both trigger characters, so "a$b@c" is stored as
                    // "a%24b%40c".
                    JsText = HttpUtility.UrlEncode(JsText);
                    var srequest = SelectRequest.FromRequest(arequest);
                    var formentity = await _repository.GetAsync<FormEntity>(srequest, FormId);
                    formentity.JsText = JsText;
                    await _repository.SaveAsync<FormEntity>(arequest, formentity);
                }
            }
        }

        /// <summary>
        /// listOfProps needs at least two lists and a non-empty first list, because
        /// listOfProps[0][0] is read. If that first element has the given controlId, list 0 holds
        /// the cascading properties; otherwise list 1 does. The other list becomes the result, and
        /// the cascading properties are appended to it ordered parent-first.
        /// </summary>
        public async Task<ActionResponse<List<Requests.FormProperty>>> SortCascadingPropertiesAsync(SelectRequest sRequest, List<List<Requests.FormProperty>> listOfProps, long controlId )
        {
            var sortedProperties = new ActionResponse<List<Requests.FormProperty>>();
            List<Requests.FormProperty> cascProps = new List<Requests.FormProperty>();
            if (listOfProps[0][0].ControlId == controlId)
            {
                sortedProperties.Result = listOfProps[1];
                cascProps = listOfProps[0];
            }
            else
            {
                sortedProperties.Result = listOfProps[0];
                cascProps = listOfProps[1];
            }

            List<Requests.CascadingAutocomplete> cascReqWithParent = new List<Requests.CascadingAutocomplete>();

            foreach (Requests.FormProperty cascProp in cascProps)
            {
                // Each cascading property's ControlJsonText carries its ParentDocPropertyId. The
                // loop reduces every property to a (DocPropertyId, ParentDocPropertyId) pair,
                // which the walk below follows upwards.
                Requests.CascadingAutocomplete deserializeCascObj = JsonHelper.DeserializeJson<Requests.CascadingAutocomplete>(cascProp.ControlJsonText);

                Requests.CascadingAutocomplete cascPropsRelation = new Requests.CascadingAutocomplete()
                {
                    DocPropertyId = cascProp.DocPropertyId,
                    ParentDocPropertyId = deserializeCascObj.ParentDocPropertyId
                };

                cascReqWithParent.Add(cascPropsRelation);
            }

            #region optimized sorting
            // sortedCascProps is built child-before-ancestor and reversed at the end.
            // compareCascProps is the queue of ancestor ids still to visit. diffProps records
            // every id already placed, so those ids are not appended again as children.
            List<Requests.FormProperty> sortedCascProps = new List<Requests.FormProperty>();
            List<long> compareCascProps = new List<long>();
            var diffProps = new List<long>();
            int flag = 0;
            foreach (Requests.CascadingAutocomplete item in cascReqWithParent)
            {

                // The parent is looked up among the cascading properties only. A pair whose parent
                // id is outside that set, such as 0 for a root, is skipped here, though the
                // property can still be placed when reached as another property's ancestor.
                Requests.FormProperty parentProp = cascProps.Find(x => x.DocPropertyId == item.ParentDocPropertyId);

                if (parentProp != null)
                {
                    // to check whether the parent prop is already in sorted array or not
                    Requests.FormProperty alreadySortedParent = sortedCascProps.Find(x => x.DocPropertyId == parentProp.DocPropertyId);

                    //If it is not in sorted array
                    if (alreadySortedParent == null)
                    {
                        long Parent = parentProp.DocPropertyId;

                        /*  to check the particular property is already added (it means that this prop is sorted in above iteration.
                            Therefore, no need to add this property into sortedCascProps and run the coming below logic.)
                         */
                        Requests.FormProperty alreadyAdded = sortedCascProps.Find(x => x.DocPropertyId == Parent);

                        //Add the parent prop only once into the sorted array
                        //This will be updated again if we found any parents
                        if (flag == 0)
                        {
                            sortedCascProps.Add(parentProp);
                            diffProps.Add(parentProp.DocPropertyId);
                            flag = 1;
                        }

                        //compareCascProps is used to get all the parent props, it used in `while(compareCascProps.Count > 0)`
                        compareCascProps.Add(parentProp.DocPropertyId);

                        if (alreadyAdded == null)
                        {
                            // Each pass takes the pair for the current Parent id, queues that
                            // pair's parent id, drops the current id and continues with the next
                            // queued id. The walk ends once an id with no pair, such as 0, is
                            // dropped and the queue is empty.
                            while (compareCascProps.Count > 0)
                            {
                                Requests.CascadingAutocomplete findParentDocProperty = cascReqWithParent.Find(x => x.DocPropertyId == Parent);

                                if (findParentDocProperty != null)
                                {
                                    compareCascProps.Add(findParentDocProperty.ParentDocPropertyId);

                                    //Remove parent properties which are already in sorted array
                                    compareCascProps = compareCascProps.FindAll(x => x != Parent);
                                    // After the current id is filtered out, index 0 holds the next
                                    // id to visit, usually the parent id queued just above.
                                    Parent = compareCascProps[0];

                                    /*  if the findParentDocProperty.DocPropertyId is already have in the sorted array then update its position i.e. remove that property first from the array
                                        and again push new property to the last array index.
                                        This is because in C#, stack pop do just remove last element of array
                                        if we have to remove any property from the sortedCascProps which is not a last element of the array then we have to do by own
                                        by searching index and splice from it.

                                        if not in sorted array, it means that it is a new parent for the property(either Parent/description/autocomplete), so add into the sorted array
                                        and get the reference of there corresponding props.
                                        if it is not null(means that it is not neither parent/description) then add this property into diffProps because we get a bug
                                        of dup records while concatenating sorted cascading props with child props in future.
                                     */
                                    Requests.FormProperty alreadyInSortedArray = sortedCascProps.Find(x => x.DocPropertyId == findParentDocProperty.DocPropertyId);
                                    Requests.FormProperty sortedProp = cascProps.Find(x => x.DocPropertyId == findParentDocProperty.DocPropertyId);
                                    Requests.FormProperty notACascProp = cascProps.Find(x => x.DocPropertyId == sortedProp.DocPropertyId);

                                    if (notACascProp != null)
                                    {
                                        if (alreadyInSortedArray != null)
                                        {
                                            // An ancestor that is already placed is moved to the
                                            // end, behind its descendants, so it lands before them
                                            // after the reversal. With pairs A->0, B->A and C->B,
                                            // the list goes [A], then [A,B], then [B,A].
                                            int propIndex = sortedCascProps.FindIndex(x => x.DocPropertyId == findParentDocProperty.DocPropertyId);
                                            sortedCascProps.RemoveAt(propIndex);
                                            sortedCascProps.Add(sortedProp);
                                        }
                                        else
                                        {
                                            sortedCascProps.Add(sortedProp);
                                            // Recording the id here keeps a property that has been
                                            // placed as an ancestor out of the childProps appended
                                            // later.
                                            diffProps.Add(sortedProp.DocPropertyId);
                                        }
                                    }
                                }
                                else
                                {
                                    // The id has no pair of its own, for example 0 above a root,
                                    // so it is dropped and the walk continues with any id still
                                    // queued.
                                    compareCascProps = compareCascProps.FindAll(x => x != Parent);

                                    if (compareCascProps.Count > 0)
                                        Parent = compareCascProps[0];
                                }
                            }
                        }
                    }
                }
            }
            // Reversal gives ancestor-first order: in the example, [B,A] becomes [A,B].
            sortedCascProps.Reverse();
            // Properties never placed by the walk, such as the leaf C in the example, keep their
            // input order and follow the sorted ancestors, giving [A,B,C].
            var childProps = cascProps.Where(a => !diffProps.Contains(a.DocPropertyId)).ToList();

            sortedCascProps.AddRange(childProps);
            // Result holds the same List instance as the non-cascading input list, so that
            // caller-supplied list also gains these items.
            sortedProperties.Result.AddRange(sortedCascProps);
            #endregion

            return sortedProperties;
        }

        /// <summary>
        /// Each flag regenerates one stored column. A null regeneration result leaves the existing
        /// value, and the entity is saved only when at least one flag is set.
        /// </summary>
        public async Task UpdateFormJsonsAsync(ActionRequest arequest, bool IsFormJson, bool IsFormSaveObject, long FormId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            var formForJsonUpdate = await _repository.GetAsync<FormEntity>(srequest, FormId);
            if (IsFormJson)
            {
                var FormJson = await GetFormJsonAsync(srequest, FormId);
                if (FormJson != null)
                    formForJsonUpdate.FormJson = FormJson;
            }
            if (IsFormSaveObject)
            {
                var _saveformobj = await PrepareFormObjectForSaveAsync(srequest, FormId);
                if (_saveformobj != null)
                {
                    formForJsonUpdate.FormSaveObject = JsonSerializer.Serialize(_saveformobj);
                    // The key combines the form id, a fixed unique key and the caller's tenant, so
                    // each tenant has its own cached save object. The cache is set before the
                    // entity is saved.
                    CacheKey cachekey = new CacheKey { Id = FormId.ToString(), UniqueKey = Variables.CacheUniqueKey, TenantId = arequest.Identity.TenantId };
                    cacheHelper.Set(cachekey, _saveformobj);
                }
            }
            if (IsFormJson || IsFormSaveObject)
            {
                await _repository.SaveAsync<FormEntity>(arequest, formForJsonUpdate);
            }
        }

        [ActionMethod(ApiName = "delete duplicate autocomplete hidden properties", AppName = "platform", Description = "delete duplicate autocomplete hidden properties", UniqueName = "ellano_platform_forms_autocomplete_deleteduplicateformproperties", MethodName = "deleteduplicateformproperties", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse> DeleteDuplicateRecordsAsync(ActionRequest request)
        {
            // Commit and rollback run only when this call started the transaction. Inside an outer
            // transaction, the outer owner decides the outcome.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    HashSet<long> formids = new HashSet<long>();
                    SelectRequest srequest = SelectRequest.FromRequest(request);

                    // The hidden-field and Select2 control ids are looked up by name and written
                    // straight into the SQL text below.
                    SelectResponse<Control> hiddenfieldcontrolId = await GetControlAsync(srequest, Ellano.Platform.Forms.Resources.Controls.HiddenField.ToString());
                    SelectResponse<Control> select2controlId = await GetControlAsync(srequest, Ellano.Platform.Forms.Resources.Controls.Select2.ToString());

                    List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
                    // The query groups hidden-field properties with docpropertyid 0 by name and
                    // form and keeps groups with more than one member. It splits each group's
                    // '|'-joined ids back into rows with string_to_array and unnest, and drops ids
                    // used as textformpropertyid. It also drops names used as
                    // autocompletetextcolumn by Select2 properties. For hidden properties 11, 12
                    // and 13 named "x" on one form, with 12 referenced, rows 11 and 13 are
                    // returned.
                    string sql = "select formpropertyid,formid from ellanoforms_formproperties formProp inner join " +
                                 "(select * from(select * from (select cast(unnest(string_to_array(propid, '|')) as bigint) as propid,formpropertyname from " +
                                 "(select formpropertyname,formid,count(*) as duplicatecount, string_agg(cast(formpropertyid as text), '|') as propid from " +
                                 "vw_ellanoforms_formpropertiesinfo where docpropertyid = 0 and controlid = " + hiddenfieldcontrolId.Result.ControlId.ToString() +
                                 " group by formpropertyname,formid HAVING count(*) > 1 order by formid desc )p)q where propid not in " +
                                 "(select textformpropertyid from ellanoforms_autocompleteproperties))" +
                                 " r where formpropertyname not in (select autocompletetextcolumn from ellanoforms_autocompleteproperties autocmp inner join " +
                                 "ellanoforms_formproperties fp on autocmp.docpropertyid = fp.docpropertyid where controlid = " + select2controlId.Result.ControlId.ToString() + ")) t " +
                                 "on formProp.formpropertyid = t.propid;";

                    DataTable dt = await GetDataTableAsync(srequest, sql, parameters);

                    foreach (DataRow dr in dt.Rows)
                    {
                        // The unboxing casts need Int64 column values. Any other type throws, and
                        // the catch block rolls back the transaction.
                        long formPropId = (long)dr[0];
                        long formId = (long)dr[1];

                        await DeleteFormPropertyAsync(request, formPropId);

                        // A HashSet means each affected form's JSON is rebuilt once, however many
                        // of its properties were deleted.
                        formids.Add(formId);
                    }
                    foreach (long formid in formids)
                    {
                        await UpdateFormJsonAsync(request, formid);
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    // Any failure, including a failed query or deletion, returns error code "1"
                    // with the exception message instead of throwing.
                    return ActionResponse.CreateErrorResponse("1", ex.Message);
                }

                return ActionResponse.CreateSuccessResponse("Providers successfully configured", null);
            }
        }

        /// <summary>
        /// A StringWriter makes XmlSerializer declare utf-16, so that attribute is stripped:
        /// &lt;?xml version="1.0" encoding="utf-16"?&gt; becomes &lt;?xml version="1.0"?&gt;.
        /// Loading the text into an XmlDocument and returning InnerXml gives the markup without the
        /// indentation whitespace.
        /// </summary>
        [SelectMethod(ApiName = "Export Form", AppName = "platform",Description = "To Export Form Data", UniqueName = "ellano_platform_forms_exportform", MethodName = "exportform", ModuleName = "forms", PackageName = "ellano",HasIdValue = true)]
        public async Task<SelectResponse> ExportFormAsync(SelectRequest srequest, long FormId)
        {
            // The overload is called with InstalledAppId 0 and an empty AppConfigurationUniqueId,
            // so the form is located by FormId alone.
            FormExport FormsInfo = await ExportFormAsync(srequest, 0, "", FormId);
                string xmlData = "";
                using (var stringWriter = new StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(FormExport));
                    serializer.Serialize(stringWriter, FormsInfo);
                    xmlData = stringWriter.ToString();
                }
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlData);
            return new SelectResponse { Result = xml.InnerXml};
        }
        public async Task<FormExport> ExportFormAsync(SelectRequest request, long InstalledAppId, string AppConfigurationUniqueId, long FormId)
        {
            // BuildFormRequestAsync is called with false as its last argument, and only its Result
            // is returned, with no check of the response.
            var FormsInfo = await BuildFormRequestAsync(request, InstalledAppId, AppConfigurationUniqueId, FormId, false);
            return FormsInfo.Result;
        }

        [ActionMethod(ApiName = "Import Form", AppName = "platform",Description = "To Create Form using Export Data", UniqueName = "ellano_platform_forms_importform", MethodName = "importform", ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<Form>> ImportFormAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            FormExport objList = new FormExport();
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            // The file is opened by FullName through fileHelper. An empty stream returns error "1"
            // rather than attempting deserialization.
            using (var sr = await fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                if (sr.BaseStream.Length > 0)
                {
                    objList = (FormExport)serializer.Deserialize(sr);
                }
                else
                {
                    return ActionResponse<Form>.CreateErrorResponse("1", "Please try again");
                }
            }
            // The deserialized FormExport goes to the ImportFormAsync overload with both trailing
            // flags set to false.
            return await ImportFormAsync(request, objList, false, false);
        }
    }
}
