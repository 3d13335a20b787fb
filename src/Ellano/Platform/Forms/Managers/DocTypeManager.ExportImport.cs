/*
 * Converts a doc type between its stored records and a portable Doctype object, and rebuilds it
 * from such an object. The export path loads the doc type, its properties and its doc type
 * relations. For app doc types it also loads the property relations and app doc type relations.
 * Along the way it swaps numeric ids for unique ids. The import path reads a Doctype from an XML
 * file, maps each unique id back to a local id (0 when nothing matches) and sends a DataTable
 * request to CreateTableAsync. It imports app doc type relations only after that call reports no
 * errors.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Providers;
using Ellano.Dependency;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Managers;
using System.Xml.Serialization;
using Ellano.Data.Enums;
using System.IO;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class DocTypeManager : BaseManager_Ext, IDocTypeManager
    {
        /// <summary>
        /// Builds the export form of one doc type. Every lookup shares the same srequest.
        /// installedAppId drives the app relation queries and supplies the app unique id stamped on
        /// the result. Lists that find nothing stay empty rather than null.
        /// </summary>
        private async Task<SelectResponse<Doctype>> GetDoctypeExportDataAsync(SelectRequest srequest, long DocTypeId, long installedAppId, bool isAppDoctype)
        {
            // The app manager is resolved from the container on each call and used only near the
            // end to read the installed app's unique id.
            var _appManager = DependencyConfig.Resolve<IAppManager>();
            var doctypeinfo = await GetDocTypeAsync(srequest, DocTypeId);
            var docproperties = await GetDocPropertiesAsync(srequest, DocTypeId);
            List<DataTableColumn> docPropertyData = new List<DataTableColumn>();
            List<DocTypeRelation> docrelationData = new List<DocTypeRelation>();
            List<DocPropertyRelation> docPropertyRelations = new List<DocPropertyRelation>();
            List<AppDocTypeRelation> appDocTypeRelations = new List<AppDocTypeRelation>();
            // Adds one DataTableColumn per doc property, in the order returned. Each iteration
            // awaits its own data type lookup, so a doc type with N properties costs N extra
            // calls.
            foreach (var prop in (docproperties.Result))
            {
                var datatype = await GetDataTypeAsync(srequest, prop.DataTypeId);
                var columnobj = new DataTableColumn
                {
                    Name = prop.DocPropertyName.ToLower(),
                    DataType = (DataType)Enum.Parse(typeof(DataType), (datatype.Result).DataTypeId.ToString(), true),
                    ControlUniqueId = prop.ControlUniqueId,
                    IndexNumber = prop.IndexNumber,
                    Length = (int)prop.Length,
                    DocpropertyUniqueId = prop.Uniqueid.ToLower(),
                    DocTypeUniqueId = prop.DocTypeUniqueId.ToLower(),
                    PropertyWidth = prop.PropertyWidth,
                    NotNull = prop.Not_Null,
                    IsUnique = prop.IsUnique,
                    IsContact = prop.IsContact,
                    RemoteId = prop.VersionGuid,
                    IsExcludeFromAudit = prop.IsExcludeFromAudit,
                };
                docPropertyData.Add(columnobj);
            }
            // Relations are fetched with the id taken from the loaded doc type record. That id
            // refers to the same doc type as the DocTypeId argument.
            var doctyperelation = await GetDocTypeRelationsbyDoctypeIdAsync(srequest, doctypeinfo.Result.DocTypeId);
            foreach (var doctyperelationprop in (doctyperelation.Result))
            {
                var docrelation = new DocTypeRelation
                {
                    ParentDocPropertyUniqueId = doctyperelationprop.ParentDocPropertyName.ToLower(),
                    ParentDocTypeUniqueId = doctyperelationprop.ParentDoctypeUniqueId.ToLower(),
                    Level = doctyperelationprop.Level,
                    IndexNumber = doctyperelationprop.IndexNumber,
                    RelationTypeId = doctyperelationprop.RelationTypeId,
                    DocPropertyName = doctyperelationprop.DocPropertyName.ToLower(),
                    DocTypeName = doctyperelationprop.DocTypeName.ToLower(),
                    RemoteId = doctyperelationprop.VersionGuid
                };
                docrelationData.Add(docrelation);
            }

            // Property relations and app doc type relations are exported only for app doc types.
            // Otherwise both lists go out empty.
            if (isAppDoctype)
            {

                // Each stored property relation refers to doc types and properties by numeric id.
                // The loop loads both doc types and their full property lists to turn those ids
                // into unique ids. It skips the relation without any error if either doc type or
                // any of the three properties cannot be found.
                var docPropertyRelationsInfo = await GetDocPropertyRelationByDocTypeIdAndInstalledAppIdAsync(srequest, DocTypeId, installedAppId);
                if (docPropertyRelationsInfo != null && docPropertyRelationsInfo.Result != null && docPropertyRelationsInfo.Result.Count > 0)
                {
                    foreach (var _docPropertyRelation in docPropertyRelationsInfo.Result)
                    {
                        var doctype_Info = await GetDocTypeAsync(srequest, _docPropertyRelation.DocTypeId);
                        var parentdoctype_Info = await GetDocTypeAsync(srequest, _docPropertyRelation.ParentDocTypeId);
                        if (doctype_Info.Result != null && parentdoctype_Info.Result != null)
                        {
                            var docProperty_Info = await GetDocPropertiesAsync(srequest, doctype_Info.Result.DocTypeId);
                            var parentDocProperty_Info = await GetDocPropertiesAsync(srequest, parentdoctype_Info.Result.DocTypeId);
                            if (docProperty_Info.Result != null && docProperty_Info.Result.Count > 0 && parentDocProperty_Info.Result != null && parentDocProperty_Info.Result.Count > 0)
                            {
                                var _docpropertyRelation = docProperty_Info.Result.Find(x => x.DocPropertyId == _docPropertyRelation.DocPropertyId);
                                // ParentDocTypeIdValue and ParentDocTypeTextValue hold ids of two
                                // properties on the parent doc type, so they are matched against
                                // DocPropertyId in the parent's property list.
                                var _parentDocpropertyIdRelation = parentDocProperty_Info.Result.Find(x => x.DocPropertyId == _docPropertyRelation.ParentDocTypeIdValue);
                                var _parentDocpropertyTextRelation = parentDocProperty_Info.Result.Find(x => x.DocPropertyId == _docPropertyRelation.ParentDocTypeTextValue);
                                if (_docpropertyRelation != null && _parentDocpropertyIdRelation != null && _parentDocpropertyTextRelation != null)
                                {
                                    var docPropertyRelation = new DocPropertyRelation()
                                    {
                                        DocTypeUniqueId = doctype_Info.Result.UniqueId,
                                        DocPropertyUniqueId = _docpropertyRelation.Uniqueid,
                                        ParentDocTypeUniqueId = parentdoctype_Info.Result.UniqueId,
                                        ParentDocTypeIdValueUniqueId = _parentDocpropertyIdRelation.Uniqueid,
                                        ParentDocTypeTextValueUniqueId = _parentDocpropertyTextRelation.Uniqueid,
                                        IndexNumber = _docPropertyRelation.IndexNumber,
                                    };
                                    docPropertyRelations.Add(docPropertyRelation);
                                }
                            }
                        }
                    }
                }


                // An app doc type relation links a property to a parent property and also names a
                // third doc type through ParentRelationDoctTypeId. All three must resolve, or the
                // relation is dropped.
                var appDoctypeRelationsInfo = await GetAppDoctypeRelationAsync(srequest, DocTypeId, installedAppId);
                if (appDoctypeRelationsInfo != null && appDoctypeRelationsInfo.Result != null && appDoctypeRelationsInfo.Result.Count > 0)
                {
                    foreach (var _appDoctypeRelation in appDoctypeRelationsInfo.Result)
                    {
                        // _docType and _parentDocType hold the property lists of the two doc
                        // types, not doc type records. The child and parent properties are then
                        // picked from them by id.
                        var _docType = await GetDocPropertiesAsync(srequest, _appDoctypeRelation.DocTypeId);
                        var _parentDocType = await GetDocPropertiesAsync(srequest, _appDoctypeRelation.ParentDocTypeId);
                        var _parentRelationDocType = await GetDocTypeAsync(srequest, _appDoctypeRelation.ParentRelationDoctTypeId);

                        if (_docType.Result != null && _docType.Result.Count > 0 && _parentDocType.Result != null && _parentDocType.Result.Count > 0 && _parentRelationDocType.Result != null)
                        {
                            var _docproperty = _docType.Result.Find(x => x.DocPropertyId == _appDoctypeRelation.DocPropertyId);
                            var _parentDocproperty = _parentDocType.Result.Find(x => x.DocPropertyId == _appDoctypeRelation.ParentDocPropertyId);
                            if (_docproperty != null && _parentDocproperty != null)
                            {
                                var appDocTypeRelation = new AppDocTypeRelation()
                                {
                                    DocTypeUniqueId = _docproperty.DocTypeUniqueId,
                                    DocPropertyUniqueId = _docproperty.Uniqueid,
                                    ParentDocTypeUniqueId = _parentDocproperty.DocTypeUniqueId,
                                    ParentDocPropertyUniqueId = _parentDocproperty.Uniqueid,
                                    PrimaryKey = _parentDocproperty.PrimaryKeyColumn,
                                    ParentRelationDocTypeUniqueId = _parentRelationDocType.Result.UniqueId,
                                    IndexNumber = _appDoctypeRelation.IndexNumber,
                                };
                                appDocTypeRelations.Add(appDocTypeRelation);
                            }
                        }



                    }
                }

            }

            // The installed app is looked up whether or not this is an app doc type. When none is
            // found, InstalledAppUniqueId stays the empty string.
            var _appInfo = await _appManager.GetInstalledAppAsync(srequest, installedAppId);
            string appUniqueName = string.Empty;

            if ((_appInfo.Result) != null)
            {
                appUniqueName = _appInfo.Result.UniqueId;
            }

            // index is always exported as 0. The import copies it unchanged into the DataTable
            // request.
            var doctypeRequest = new Doctype
            {
                TableName = doctypeinfo.Result.DocTypeName.ToLower(),
                PrimaryKeyColumn = doctypeinfo.Result.PrimaryKeyColumn,
                DocTypeUniqueId = doctypeinfo.Result.UniqueId.ToLower(),
                Columns = docPropertyData,
                DoctypeRelation = docrelationData,
                index = 0,
                IsIdentity = doctypeinfo.Result.IsIdentity,
                DbType = doctypeinfo.Result.DbType,
                IsExcludeFromAudit = doctypeinfo.Result.IsExcludeFromAudit,
                PartitionColumn = doctypeinfo.Result.PartitionColumn,
                EnablePartition = doctypeinfo.Result.EnablePartition,
                RemoteId = doctypeinfo.Result.VersionGuid,
                DocPropertyRelation = docPropertyRelations,
                InstalledAppUniqueId = appUniqueName,
                AppDocTypeRelation = appDocTypeRelations,
            };
            // Only Result is set on the response wrapper.
            var doctype = new SelectResponse<Doctype>();
            doctype.Result = doctypeRequest;
            return doctype;
        }

        /// <summary>
        /// Import entry point for an uploaded file. It deserializes the XML into a Doctype and
        /// forwards it with InstalledAppId 0 and IsDuplicate false, so an import through here is
        /// not tied to an installed app.
        /// </summary>
        [ActionMethod(ApiName = "Import doctype", AppName = "platform", Description = "To Create doctype using Export Data", UniqueName = "ellano_forms_doctype", MethodName = "importdoctype", ModuleName = "doctypes", PackageName = "ellano", EnableLog = true)]
        public async Task<ActionResponse> ImportDoctypeAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            var _helper = DependencyConfig.Resolve<Ellano.Core.Helpers.IFileHelper>();
            var objList = new Doctype();
            // The serializer is built from the Doctype type, so the file's root and element layout
            // must be what XmlSerializer expects for Doctype.
            var serializer = new XmlSerializer(objList.GetType());
            using (StreamReader sr = await _helper.GetStreamReaderAsync(FilePath.FullName))
            {
                // A zero-length stream returns error code "1" before any deserializing. Any other
                // content goes to Deserialize, which throws on XML it cannot map.
                if (sr.BaseStream.Length > 0)
                    objList = (Doctype)serializer.Deserialize(sr);
                else
                    return ActionResponse.CreateErrorResponse("1", "Please try again");
            }

            return await ImportTableDateAsync(request, 0, false, objList);

        }
        /// <summary>
        /// Turns a Doctype back into a DataTable request for CreateTableAsync. Each unique id is
        /// looked up in the current database: a match yields its local id, and no match yields 0.
        /// With IsDuplicate true, the ids are read from the lookup results unconditionally.
        /// </summary>
        public async Task<ActionResponse> ImportTableDateAsync(ActionRequest request, long InstalledAppId, bool IsDuplicate, Doctype doctype)
        {
            List<Ellano.Platform.Forms.Requests.DataTableColumn> listdatatablecolumn = new List<Ellano.Platform.Forms.Requests.DataTableColumn>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var _formManager = DependencyConfig.Resolve<IFormManager>();

            // Starts at 0 and is reassigned for every column. If Columns is empty it stays 0, so
            // the request carries DocTypeId 0 and the create message is returned.
            long DoctypeId = new long();
            foreach (var doc in doctype.Columns)
            {
                var Controlinfo = new SelectResponse<Ellano.Platform.Forms.Infos.Control>();
                if (doc.ControlUniqueId != null)
                {
                    Controlinfo = await _formManager.GetControlAsync(srequest, doc.ControlUniqueId);
                }
                var ControlId = Controlinfo.Result != null ? Controlinfo.Result.ControlId : 0;
                // The same doc type lookup repeats for every column with the same unique id, and
                // the value from the last iteration is the one sent on.
                var Doctypeinfo = await GetDocTypeAsync(srequest, doctype.DocTypeUniqueId);
                // The || operator binds tighter than ?:, so the test reads (IsDuplicate or found).
                // For example, a non-duplicate import with no match gives 0, and an existing doc
                // type with id 42 gives 42.
                DoctypeId = IsDuplicate is true || Doctypeinfo.Result != null ? Doctypeinfo.Result.DocTypeId : 0;
                // The property lookup is scoped by the DoctypeId just resolved. When that is 0,
                // the property is searched under doc type 0.
                var Docpropertyinfo = await GetDocPropertiesbyUniqueIdAsync(srequest, doc.DocpropertyUniqueId, DoctypeId);
                // The DataType enum is looked up by its ToString, which is the member name for
                // defined values. So the local data type record is matched by name, while the
                // export built the enum from a number.
                var dataTypeInfo = await GetDataTypeAsync(srequest, doc.DataType.ToString());
                long DocpropertyId = IsDuplicate is true || Docpropertyinfo.Result != null ? Docpropertyinfo.Result.DocPropertyId : 0;
                long DataTypeId = IsDuplicate is true || dataTypeInfo.Result != null ? dataTypeInfo.Result.DataTypeId : 0;
                var docs = new Ellano.Platform.Forms.Requests.DataTableColumn
                {
                    IndexNumber = doc.IndexNumber,
                    Length = doc.Length,
                    Name = doc.Name,
                    Scale = doc.Scale,
                    NotNull = doc.NotNull,
                    PropertyWidth = doc.PropertyWidth,
                    DataType = doc.DataType,
                    ControlId = ControlId,
                    DocPropertyId = DocpropertyId,
                    DataTypeId = DataTypeId,
                    IsUnique = doc.IsUnique,
                    IsContact = doc.IsContact,
                    RemoteId = doc.RemoteId,
                    IsExcludeFromAudit = doc.IsExcludeFromAudit

                };
                listdatatablecolumn.Add(docs);
            }
            List<Ellano.Platform.Forms.Requests.DocTypeRelation> listdoctyperelation = new List<Ellano.Platform.Forms.Requests.DocTypeRelation>();
            // Existing relations are matched by parent doc type unique id, the parent property
            // value, child doc type name and child property name. The found id, or 0, goes into
            // DocTypeRelationId just as for columns.
            foreach (var doc in doctype.DoctypeRelation)
            {
                var Doctyperelationinfo = await GetDocTypeRelationAsync(srequest, doc.ParentDocTypeUniqueId, doc.ParentDocPropertyUniqueId, doc.DocTypeName, doc.DocPropertyName);
                long doctyperelationid = IsDuplicate is true || Doctyperelationinfo.Result != null ? Doctyperelationinfo.Result.DocTypeRelationId : 0;
                var docrelation = new Ellano.Platform.Forms.Requests.DocTypeRelation
                {
                    IndexNumber = doc.IndexNumber,
                    DocPropertyName = doc.DocPropertyName,
                    ParentDocPropertyUniqueId = doc.ParentDocPropertyUniqueId,
                    ParentDocTypeUniqueId = doc.ParentDocTypeUniqueId,
                    RelationTypeId = doc.RelationTypeId,
                    DocTypeRelationId = doctyperelationid,
                    RemoteId = doc.RemoteId,
                };
                listdoctyperelation.Add(docrelation);
            }

            List<Ellano.Platform.Forms.Requests.DocPropertyRelation> listdocpropertyrelation = new List<Ellano.Platform.Forms.Requests.DocPropertyRelation>();
            // Property relations are copied as unique ids. No lookup to local ids happens in this
            // method.
            if (doctype.DocPropertyRelation != null && doctype.DocPropertyRelation.Count > 0)
            {
                foreach (var _docpropertyRelation in doctype.DocPropertyRelation)
                {
                    var docPropertyRelation = new Ellano.Platform.Forms.Requests.DocPropertyRelation()
                    {
                        DocTypeUniqueId = _docpropertyRelation.DocTypeUniqueId,
                        DocPropertyUniqueId = _docpropertyRelation.DocPropertyUniqueId,
                        ParentDocTypeUniqueId = _docpropertyRelation.ParentDocTypeUniqueId,
                        ParentDocTypeIdValueUniqueId = _docpropertyRelation.ParentDocTypeIdValueUniqueId,
                        ParentDocTypeTextValueUniqueId = _docpropertyRelation.ParentDocTypeTextValueUniqueId,
                        IndexNumber = _docpropertyRelation.IndexNumber,
                    };
                    listdocpropertyrelation.Add(docPropertyRelation);
                }
            }

            // DocTypeId is 0 when no doc type with this unique id was found. UniqueId and RemoteId
            // carry the values from the file.
            var doctypereq = new Ellano.Platform.Forms.Requests.DataTable
            {
                TableName = doctype.TableName,
                PrimaryKeyColumn = doctype.PrimaryKeyColumn,
                InstalledAppId = InstalledAppId,
                DocTypeId = DoctypeId,
                index = doctype.index,
                Columns = listdatatablecolumn,
                DoctypeRelation = listdoctyperelation,
                IsIdentity = doctype.IsIdentity,
                DbType = doctype.DbType,
                IsExcludeFromAudit = doctype.IsExcludeFromAudit,
                PartitionColumn = doctype.PartitionColumn,
                EnablePartition = doctype.EnablePartition,
                UniqueId = doctype.DocTypeUniqueId,
                RemoteId = doctype.RemoteId,
                DocPropertyRelation = listdocpropertyrelation,
            };
            // Table creation runs first. On any reported error the method returns code "2" with
            // that message and leaves the app doc type relations untouched.
            var res = await CreateTableAsync(request, doctypereq);
            if (res.Errors != null && res.Errors.Any())
                return ActionResponse.CreateErrorResponse("2", res.Message);
            // App doc type relations are imported only when the file lists some and only after
            // CreateTableAsync returned no errors. A failure here still turns the whole result
            // into an error.
            if (doctype.AppDocTypeRelation != null && doctype.AppDocTypeRelation.Count > 0)
            {
                var result = await ImportAppDocTypeRelationsAsync(request, doctype.AppDocTypeRelation, InstalledAppId);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("Failed to create AppDoctype Relations", result.Message);
                }
            }
            // The message depends on the DoctypeId resolved before the call. 0 means no existing
            // doc type was found, so the result is reported as created; any other value is
            // reported as an update.
            if (DoctypeId == 0)
            { return ActionResponse.CreateSuccessResponse("Create Table Successfully", res); }
            else
            {
                return ActionResponse.CreateSuccessResponse("Table Update Successfully", res);
            }
        }

    }
}
