/*
 * Builds a database table from a portability provider's import column definitions, links an import
 * column to a form property, and offers filtered lookups of providers, import columns, connected
 * forms and imports. Most lookups read the caller's current filter, AND one equality condition
 * onto it and write it back onto the passed request, so that request stays changed after the call.
 * They then hand it to the shared single-row or list fetch helpers. Provider listings for
 * non-admin callers are narrowed by a permission check on each provider. Two import entry points
 * deserialize an XML list of providers, either from a stored file or from uploaded bytes saved
 * first, and pass it to the provider import routine.
 */
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Enums;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Net.Mime;
using static System.Net.Mime.MediaTypeNames;
using System.IO;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        #region Flat Table
        /// <summary>
        /// Fetches the provider's import columns, declares a table keyed on "pkid" and adds one
        /// nullable column per import column, chosen by its data type id. The create is then run
        /// through the repository with the original action request. A column whose type id matches
        /// none of the cases gets no table column.
        /// </summary>
        public async Task<ActionResponse> CreateFlatTableAsync(ActionRequest request, string TableName, long PortabilityProviderId)
        {
            Platform.Data.SelectRequest srequest = SelectRequest.FromRequest(request);
            var importColumns = await this.GetImportColumnsAsync(srequest, PortabilityProviderId);
            // Strips every whitespace character, not just the ends, so "Sales Data 2" becomes
            // "SalesData2".
            TableName = new string(TableName.Where(c => !char.IsWhiteSpace(c)).ToArray());
            Create create = new Create(TableName, "pkid");
            // The key column is the only one declared non-nullable; every import column below is
            // passed true.
            create.LargeNumberColumn("pkid", false, 0);

            // Create the DateTime object with only the DateTime.MinValue
            DateTime dat = Convert.ToDateTime(DateTime.MinValue.ToString());

            //Format the string 
            string date = dat.ToString("dd/MM/yyyy");

            foreach (var column in importColumns.Result)
            {
                switch (column.DataTypeId)
                {
                    case (long)datatypes.String:
                        create.StringColumn(column.ColumnName, true);
                        break;
                    case (long)datatypes.Text:
                        create.TextColumn(column.ColumnName, true);
                        break;
                    case (long)datatypes.Long:
                        create.LargeNumberColumn(column.ColumnName, true);
                        break;
                    case (long)datatypes.Number:
                        create.NumberColumn(column.ColumnName, true);
                        break;
                    case (long)datatypes.Decimal:
                        create.DecimalColumn(column.ColumnName, true);
                        break;
                    case (long)datatypes.Date:
                        // Date columns receive the formatted minimum date, "01/01/0001", as their
                        // third argument.
                        create.DateColumn(column.ColumnName, true, date);
                        break;
                    case (long)datatypes.DateTime:
                        // DateTime columns instead receive DateTime.MinValue.ToString(), whose
                        // text follows the current culture, so it can differ in format from the
                        // Date string above.
                        create.DateTimeColumn(column.ColumnName, true, DateTime.MinValue.ToString());
                        break;
                    case (long)datatypes.Attatchment:
                        create.ByteColumn(column.ColumnName, true);
                        break;
                    case (long)datatypes.Boolean:
                        create.BooleanColumn(column.ColumnName, true);
                        break;
                }

            }
            return await _repository.ExecuteAsync(request, create);


        }

        /// <summary>
        /// Both ids must be non-zero, otherwise error "417" is returned without touching the
        /// repository. The column entity is loaded by id, its FormPropertyId is replaced, and it is
        /// saved. Success is judged only by a non-null Result from the save, and the save's message
        /// is appended to the failure text.
        /// </summary>
        public async Task<ActionResponse> UpdateFormPropertyIdAsync(ActionRequest request, long ImportColumnId, long formPropertyId)
        {
            if (ImportColumnId != 0 && formPropertyId != 0)
            {
                Platform.Data.SelectRequest srequest = SelectRequest.FromRequest(request);
                var _columns = await _repository.GetAsync<ImportColumnEntity>(srequest, ImportColumnId);
                _columns.FormPropertyId = formPropertyId;
                var _portabilityResult = await _repository.SaveAsync(request, _columns);
                if (_portabilityResult.Result != null)
                {
                    return ActionResponse.CreateSuccessResponse("Update FormPropertyId");
                }
                else
                {
                    return ActionResponse.CreateErrorResponse("417", "FormPropertyId Updating Failed - " + _portabilityResult.Message);
                }
            }
            else
            {
                return ActionResponse.CreateErrorResponse("417", "FormPropertyId Updating Failed - ImportColumnId or formPropertyId can not be zero");
            }
        }
        #endregion


        #region PortabilityProvider
        /// <summary>
        /// Lists the providers of one installed app. Admins get the fetched list as is. For other
        /// callers, each provider is kept unless the permission check rates it NotAccessible. The
        /// returned response is newly built and only its Result is filled, so other fields of the
        /// fetched response are not carried over.
        /// </summary>
        public async Task<SelectResponse<List<PortabilityProvider>>> GetPortabilityProvidersAsync(Platform.Data.SelectRequest request, long Installedappid)
        {
            SelectResponse<List<PortabilityProvider>> portabilitylist = new SelectResponse<List<PortabilityProvider>>();
            List<PortabilityProvider> list = new List<PortabilityProvider>();
            Exp exp = request.Filter();
            exp &= Exp.Eq(PortabilityProvider.Property.InstalledAppId.ToString(), Installedappid);
            request.Filter(exp);
            var portabilityinfo = await this.GetListAsync<PortabilityProvider>(request);
            if (!request.Identity.IsAdmin)
            {
                foreach (PortabilityProvider portability in portabilityinfo.Result)
                {
                    // The permission check reads the permission id from the request, so it is
                    // overwritten per provider. After the loop the request keeps the last
                    // provider's RoleSetting.
                    request.AppPermissionId = portability.RoleSetting;
                    // Checks run one after another, one awaited call per provider.
                    var permissionlevel = await this.CheckPermissionAsync(request);
                    if (permissionlevel != PermissionLevel.NotAccessible)
                    {
                        list.Add(portability);
                    }
                }
                portabilitylist.Result = list;
            }
            else
            {
                portabilitylist.Result = portabilityinfo.Result;
            }

            return portabilitylist;
        }

        /// <summary>
        /// Narrows the caller's filter to a single provider id and returns one record.
        /// </summary>
        public async Task<SelectResponse<PortabilityProvider>> GetPortabilityProviderAsync(Platform.Data.SelectRequest request, long Id)
        {
            Exp exp = request.Filter(); ;
            exp &= Exp.Eq(nameof(PortabilityProvider.Property.PortabilityProviderId), Id);
            request.Filter(exp);
            return await this.GetSingleAsync<PortabilityProvider>(request);
        }

        /// <summary>
        /// Same as the id lookup, but matched on the provider's UniqueId string.
        /// </summary>
        public async Task<SelectResponse<PortabilityProvider>> GetPortabilityProviderAsync(Platform.Data.SelectRequest request, string UniqueId)
        {
            Exp exp = request.Filter(); ;
            exp &= Exp.Eq(nameof(PortabilityProvider.Property.UniqueId), UniqueId);
            request.Filter(exp);
            return await this.GetSingleAsync<PortabilityProvider>(request);
        }

        /// <summary>
        /// Matches on provider name; GetSingleAsync decides what happens when several share it.
        /// </summary>
        public async Task<SelectResponse<PortabilityProvider>> GetPortabilityProviderByNameAsync(Platform.Data.SelectRequest request, string PortabilityName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(nameof(PortabilityProvider.Property.PortabilityProviderName), PortabilityName);
            request.Filter(exp);
            return await this.GetSingleAsync<PortabilityProvider>(request);
        }
        public async Task<SelectResponse<List<PortabilityProvider>>> GetPortabilityProvidersAsync(Platform.Data.SelectRequest request)
        {
            return await this.GetListAsync<PortabilityProvider>(request);
        }

        /// <summary>
        /// Returns every provider tied to the given report id.
        /// </summary>
        public async Task<SelectResponse<List<PortabilityProvider>>> GetPortabilityProvidersByReportIdAsync(Data.SelectRequest request, long ReportId)
        {
            Exp exp = request.Filter(); ;
            exp &= Exp.Eq(nameof(PortabilityProvider.Property.ReportId), ReportId);
            request.Filter(exp);
            return await this.GetListAsync<PortabilityProvider>(request);
        }
        #endregion

        #region ImportColumn
        /// <summary>
        /// Looks up one import column by its own ImportColumnId.
        /// </summary>
        public async Task<SelectResponse<ImportColumn>> GetImportColumnAsync(Platform.Data.SelectRequest request, long Id)
        {
            Exp exp = request.Filter(); ;
            exp &= Exp.Eq(nameof(ImportColumn.Property.ImportColumnId), Id);
            request.Filter(exp);
            return await this.GetSingleAsync<ImportColumn>(request);
        }

        /// <summary>
        /// Here Id is a portability provider id, not an import column id; all columns of that
        /// provider are returned. CreateFlatTableAsync relies on this overload.
        /// </summary>
        public async Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(Platform.Data.SelectRequest request, long Id)
        {
            Exp exp = request.Filter(); ;
            exp &= Exp.Eq(nameof(ImportColumn.Property.PortabilityProviderId), Id);
            request.Filter(exp);
            return await this.GetListAsync<ImportColumn>(request);
        }
        /// <summary>
        /// Both conditions are ANDed, so only columns of that provider that also belong to the
        /// given form are returned.
        /// </summary>
        public async Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(Platform.Data.SelectRequest request, long PortabilityId, long FormId)
        {
            Exp exp = request.Filter(); ;
            exp &= Exp.Eq(nameof(ImportColumn.Property.PortabilityProviderId), PortabilityId);
            exp &= Exp.Eq(nameof(ImportColumn.Property.FormId), FormId);
            request.Filter(exp);
            return await this.GetListAsync<ImportColumn>(request);
        }

        /// <summary>
        /// No extra condition; the request's own filter decides the rows.
        /// </summary>
        public async Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(Platform.Data.SelectRequest request)
        {
            return await this.GetListAsync<ImportColumn>(request);
        }

        #endregion

        #region ConnectedForm
        /// <summary>
        /// Looks up one connected form by its ConnectedFormId.
        /// </summary>
        public async Task<SelectResponse<ConnectedForm>> GetConnectedFormAsync(Platform.Data.SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(nameof(ConnectedForm.Property.ConnectedFormId), Id);
            request.Filter(exp);
            return await this.GetSingleAsync<ConnectedForm>(request);
        }

        /// <summary>
        /// Looks up a single import record by ImportId, using the same filter-then-fetch pattern.
        /// </summary>
        public async Task<SelectResponse<Import>> GetImportAsync(Platform.Data.SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(nameof(Import.Property.ImportId), Id);
            request.Filter(exp);
            return await this.GetSingleAsync<Import>(request);
        }
        /// <summary>
        /// Id is the portability provider id; returns all forms connected to that provider.
        /// </summary>
        public async Task<SelectResponse<List<ConnectedForm>>> GetConnectedFormsAsync(Platform.Data.SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(nameof(ConnectedForm.Property.PortabilityProviderId), Id);
            request.Filter(exp);
            return await this.GetListAsync<ConnectedForm>(request);
        }
        public async Task<SelectResponse<List<ConnectedForm>>> GetConnectedFormsAsync(Platform.Data.SelectRequest request)
        {
            return await this.GetListAsync<ConnectedForm>(request);
        }

        #endregion
        /// <summary>
        /// Reads an already stored file and deserializes it as an XML list of
        /// Providers.PortabilityProvider, a different type from the PortabilityProvider records
        /// returned above. An empty stream yields error code "1" before any deserialization.
        /// Otherwise the list goes to ImportPortabilityProviderAsync.
        /// </summary>
        public async Task<ActionResponse<List<string>>> ImportProviderAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            var objList = new List<Ellano.Platform.Portability.Providers.PortabilityProvider>();
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (StreamReader sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
              
                if (sr.BaseStream.Length > 0)
                    objList = (List<Ellano.Platform.Portability.Providers.PortabilityProvider>)serializer.Deserialize(sr);
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("1", "Please try again");

            }
            return await this.ImportPortabilityProviderAsync(request, objList);
        }
        /// <summary>
        /// Uploaded bytes are first saved under the caller's tenant id. The saved path that comes
        /// back is then read and deserialized the same way as the stored-file overload.
        /// </summary>
        public async Task<ActionResponse<List<string>>> ImportProviderAsync(ActionRequest request, Ellano.Core.Helpers.Files.Requests.File FilePath)
        {
            IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            // The file name is the name and type joined by a dot, so "providers" and "xml" give
            // "providers.xml".
            var file = new Ellano.Core.Helpers.Files.Requests.File(FilePath.FileData, FilePath.FileName + "." + FilePath.FileType);
            string filePath = await _fileHelper.SaveFileAsync(file, request.Identity.TenantId);
            var obj = new List<Ellano.Platform.Portability.Providers.PortabilityProvider>();
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            // Reads from the path returned by the save rather than the uploaded name, since that
            // path is where the bytes were written. Unlike the other overload, the stream goes to
            // the deserializer without a length test.
            using (StreamReader sr = await _fileHelper.GetStreamReaderAsync(filePath))
            {
                obj = (List<Ellano.Platform.Portability.Providers.PortabilityProvider>)serializer.Deserialize(sr);
                sr.Close();
            }
            return await this.ImportPortabilityProviderAsync(request, obj);
        }
    }
}
