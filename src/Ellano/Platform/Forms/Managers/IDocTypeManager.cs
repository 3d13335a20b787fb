/*
 * Declares the asynchronous contract for document types, their properties, the relations between
 * them, data types and their controls, links between apps and doctypes, property action providers,
 * and table import and export. Most reads take a SelectRequest and wrap their result in a
 * SelectResponse. Most writes take an ActionRequest and return an ActionResponse, sometimes typed
 * with the saved entity. Saves accept types from the Requests namespaces while results use the
 * Infos types, so callers pass request shapes in and get info shapes back. Many lookups are
 * overloaded, by numeric id and by string unique id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Apps.Infos;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers.AutoComplete;
using DocTypeRelation = Ellano.Platform.Forms.Infos.DocTypeRelation;

namespace Ellano.Platform.Forms.Managers
{
    public interface IDocTypeManager : IManager
    {
        Task<ActionResponse> RefreshDataTypesAsync(ActionRequest request);

        /// <summary>
        /// These two overloads differ only in the id's type: a string unique id or a long
        /// DataTypeId. Both return the same SelectResponse&lt;DataType&gt;, so the argument's type
        /// alone decides which lookup runs.
        /// </summary>
        Task<SelectResponse<DataType>> GetDataTypeAsync(SelectRequest request, string DataTypeUniqueId);

        Task<SelectResponse<DataType>> GetDataTypeAsync(SelectRequest request, long DataTypeId);

        Task<SelectResponse<List<DataTypeControl>>> GetdataTypeControlsAsync(SelectRequest request, long ControlId);

        Task<SelectResponse<DataTypeControl>> GetDataTypeControlAsync(SelectRequest request, long DataTypeId, long ControlId);

        Task<SelectResponse<DocType>> GetDocTypeAsync(SelectRequest request, long DocTypeId);

        Task<SelectResponse<List<DocType>>> GetEnablePartitionDocTypesAsync(SelectRequest request);

        Task<SelectResponse<List<DocType>>> GetAuditedDocTypesAsync(SelectRequest request, bool IsExcludeFromAudit);

        Task<ActionResponse> SaveAppDocTypeSingleAsync(ActionRequest request, Apps.Requests.AppDoctype obj);

        Task<SelectResponse<List<DocType>>> GetDocTypesAsync(SelectRequest request);

        Task<SelectResponse<DocType>> GetDocTypeAsync(SelectRequest request, string UniqueId);

        Task<SelectResponse<DocType>> GetDocTypeByTableAsync(SelectRequest request, string tableName);

        /// <summary>
        /// The input is the Requests.DocType shape, while the response is typed with the Infos
        /// DocType imported above.
        /// </summary>
        Task<ActionResponse<DocType>> SaveDocTypeAsync(ActionRequest request, Requests.DocType obj);

        /// <summary>
        /// This is one of four GetDocTypeRelationAsync overloads. The others take a single relation
        /// id, the same four keys as string unique ids, or only the child doctype and property ids.
        /// Which one runs depends on the count and type of the arguments.
        /// </summary>
        Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, long ParentDocTypeId, long ParentDocPropertyId, long ChildDocTypeId, long ChildDocPropertyId);

        Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, long DocTypeRelationId);

        Task<SelectResponse<List<DocTypeRelation>>> GetDocTypeRelationsbyDoctypeIdAsync(SelectRequest request, long DocTypeId);

        Task<SelectResponse<List<DocTypeRelation>>> GetDocTypeRelationsbyInstalledAppAsync(SelectRequest request, long InstalledAppId);

        Task<SelectResponse<List<AppDoctype>>> GetAppdoctypeByInstalledAppIdAsync(SelectRequest request, long InstalledAppId);

        Task<ActionResponse<AppDoctype>> SaveAppDoctypesAsync(ActionRequest request, Apps.Requests.AppDoctype obj);

        Task<ActionResponse<DocTypeRelation>> SaveDocTypeRelationAsync(ActionRequest request, Requests.DocTypeRelation reqobj);

        Task<ActionResponse> CreateOrAlterViewAsync(ActionRequest request, long FormId, string FormName);

        Task<ActionResponse> CreateTableAsync(ActionRequest request, Requests.DataTable obj);

        Task<SelectResponse<List<DocProperty>>> GetUnAssignedPropertiesAsync(SelectRequest request, long InstalledAppId, long FormId);

        Task<SelectResponse<List<DocProperty>>> GetContactPropertiesByFormIdAsync(SelectRequest request, long FormId);

        Task<SelectResponse<List<DocProperty>>> GetAssignedPropertiesAsync(SelectRequest request, long FormId);

        Task<SelectResponse<DocProperty>> GetPropertyAsync(SelectRequest request, long DocPropertyId);

        Task<ActionResponse> DeletePropertyAsync(ActionRequest request, long DocPropertyId);

        Task<SelectResponse<DocProperty>> GetDocPropertyAsync(SelectRequest request, long DocTypeId, string DocPropertyName);

        Task<ActionResponse<DocProperty>> SaveDocPropertyAsync(ActionRequest request, Requests.DocProperty obj);

        Task<SelectResponse<List<DocProperty>>> GetDocPropertiesAsync(SelectRequest request, long DocTypeId);

        Task<SelectResponse<DocProperty>> GetDocPropertybyIdAsync(SelectRequest request, long DocPropertyId);

        Task<SelectResponse<List<DocProperty>>> GetDocPropertiesAsync(SelectRequest request);

        Task<SelectResponse<List<DocProperty>>> GetContactColumnPropertiesAsync(SelectRequest request, long DocTypeId);

        Task<SelectResponse<DocProperty>> GetDocPropertiesbyUniqueIdAsync(SelectRequest request, string UniqueId, long DoctypeId);

        Task<SelectResponse<DocProperty>> GetDocPropertiesbyUniqueIdAsync(SelectRequest request, string UniqueId);

        /// <summary>
        /// Unlike the other writes, this returns a bare Task with no response object, so completion
        /// of the task is all a caller can observe.
        /// </summary>
        Task AddingDocPropertiesAsync(ActionRequest arequest, Apps.Requests.InstalledApp installedApp);

        Task<SelectResponse<List<DocProperty>>> GetDocPropertyByDocTypeIdAsync(SelectRequest request, long DocTypeId);

        Task<SelectResponse<DocProperty>> GetDocPropertyByDocProperyIdAsync(SelectRequest request, long DocPropertyId);

        Task<SelectResponse<List<DocPropertyActionProvider>>> DocPropertyActionProvidersAsync(SelectRequest request, long InstalledAppId);

        Task<ActionResponse> RefreshDocPropertyActionProvidersAsync(ActionRequest request);

        Task<ActionResponse> SaveDocPropertyActionProviderAsync(ActionRequest request, Requests.DocPropertyActionProvider obj);

        Task<ActionResponse<DocPropertyActionProvider>> DeletedocpropertyactionproviderAsync(ActionRequest request, long id);

        /// <summary>
        /// The results are Doctype items, the same type ImportTableDateAsync accepts one at a time,
        /// so an exported list can be passed back item by item. When isAppDoctype is omitted it is
        /// false.
        /// </summary>
        Task<SelectResponse<List<Doctype>>> ExportTableDataAsync(SelectRequest request, long OldInstalledAppId , long InstalledAppId, bool IsDuplicate, bool isAppDoctype = false);

        Task<ActionResponse> ImportTableDateAsync(ActionRequest request, long InstalledAppId, bool IsDuplicate, Doctype obj);

        /// <summary>
        /// Both import methods take a File object from Ellano.Core.Helpers.Files.Infos, not a path
        /// string, despite the parameter name.
        /// </summary>
        Task<ActionResponse> ImportDoctypeAsync(ActionRequest request, File FilePath);

        Task<ActionResponse> ImportAllDoctypeAsync(ActionRequest request, File FilePath);

        Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, string ParentDocTypeUniqueId, string ParentDocPropertyUniqueId, string ChildDocTypeUniqueId, string ChildDocPropertyUniqueId);

        /// <summary>
        /// With only the child ids, this overload is picked over the one-id and four-id forms by
        /// argument count alone. Passing two longs where one or four were meant quietly selects
        /// this lookup.
        /// </summary>
        Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, long ChildDocTypeId, long ChildDocPropertyId);
    }
}
