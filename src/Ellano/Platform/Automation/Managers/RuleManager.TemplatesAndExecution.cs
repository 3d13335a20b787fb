/*
 * Exports each document type's event templates and secondary logs as XML, imports that XML back
 * from a file, and starts rule execution for the caller's tenant. Both export methods build one
 * Template per document type, fill it through ExportEventTemplateAsync and
 * ExportSecondaryLogsAsync, and serialize the resulting List<Template> to a string. Import reads
 * the same List<Template> shape from a file and passes it to ImportTemplatesAsync. Execution uses
 * the shared IsTenantsExecuting dictionary as a per-tenant flag, so a tenant marked as running is
 * refused a second start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Common;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Extensions.Configuration;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Dependency;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using File = Ellano.Core.Helpers.Files.Infos.File;
namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        #region Export / Import
        [SelectMethod(ApiName = "export all eventtemplates", AppName = "notificationrule", Description = "Export eventtemplates", UniqueName = "ellano_rules_exportAlleventtemplates", MethodName = "ExportAllTemplates", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse> ExportAllTemplatesAsync(SelectRequest selectRequest)
        {
            var doclist = new List<Template>();
            IDocTypeManager docmanager = DependencyConfig.Resolve<IDocTypeManager>();
            var doctypes = await docmanager.GetAuditedDocTypesAsync(selectRequest, false);

            // When no audited document types come back, the empty list is still serialized, which
            // gives a root element with no Template children.
            if (doctypes.Result != null && doctypes.Result.Count > 0)
            {
                foreach (var doc in doctypes.Result)
                {
                    var tem = new Template();
                    tem.DocTypeUniqueId = doc.DocTypeName;
                    // Each document type costs two awaited lookups in sequence, keyed by its
                    // DocTypeId, while the exported identity is the DocTypeName.
                    tem.EventTemplates = await ExportEventTemplateAsync(selectRequest, doc.DocTypeId);
                    tem.SecondaryLogs = await ExportSecondaryLogsAsync(selectRequest, doc.DocTypeId);
                    doclist.Add(tem);
                }

            }
            string xmlData = "";
            using (var stringWriter = new StringWriter())
            {
                var serializer = new XmlSerializer(typeof(List<Template>));
                serializer.Serialize(stringWriter, doclist);
                xmlData = stringWriter.ToString();
            }
            // StringWriter reports UTF-16, so the serializer writes encoding="utf-16" into the
            // declaration; this strips that attribute so the returned text names no encoding.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            // Loading without PreserveWhitespace drops the serializer's indentation, so InnerXml
            // returns the document as one compact string.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlData);
            return new SelectResponse
            {
                Result = xml.InnerXml
            };



        }
        [SelectMethod(ApiName = "export single eventtemplates", AppName = "notificationrule", Description = "Export Rules", UniqueName = "ellano_rules_exportsingletemplate", MethodName = "ExportSingleDoctemplate", ModuleName = "platform", PackageName = "ellano", ParamName1 = "doctypeid")]
        public async Task<SelectResponse> ExportSingleDoctemplateAsync(SelectRequest srequest, long doctypeid)
        {
            var templist = new List<Template>();
            IDocTypeManager docmanager = DependencyConfig.Resolve<IDocTypeManager>();
            var docinfo = await docmanager.GetDocTypeAsync(srequest, doctypeid);
            // An unknown doctypeid yields an export with an empty list rather than an error
            // response.
            if (docinfo.Result != null)
            {
                var tem = new Template();
                tem.DocTypeUniqueId = docinfo.Result.DocTypeName;
                tem.EventTemplates = await ExportEventTemplateAsync(srequest, doctypeid);
                tem.SecondaryLogs = await ExportSecondaryLogsAsync(srequest, doctypeid);
                templist.Add(tem);
            }
            string xmlData = "";
            using (var stringWriter = new StringWriter())
            {
                var serializer = new XmlSerializer(typeof(List<Template>));
                serializer.Serialize(stringWriter, templist);
                xmlData = stringWriter.ToString();
            }
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlData);
            return new SelectResponse
            {
                Result = xml.InnerXml
            };
        }
        [ActionMethod(ApiName = "Import templates", AppName = "notificationrule", Description = "To Create template using Export Data", UniqueName = "ellano_rules_importeventtemplates", MethodName = "ImportEventTemplates", ModuleName = "platform", EnableLog = true, PackageName = "ellano")]
        public async Task<ActionResponse> ImportEventTemplatesAsync(ActionRequest request, File filePath)
        {
            IFileHelper filehelper = DependencyConfig.Resolve<IFileHelper>();
            List<Template> objList = new List<Template>();
            // The serializer targets List<Template>, the same type both export methods write, so
            // their output can be read back here.
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (var sr = await filehelper.GetStreamReaderAsync(filePath.FullName))
            {
                // An empty stream is rejected with code "1" before deserializing; a non-empty file
                // that is not valid XML for this type makes Deserialize throw instead.
                if (sr.BaseStream.Length > 0)
                    objList = (List<Template>)serializer.Deserialize(sr);
                else
                    return ActionResponse.CreateErrorResponse("1", "Please try again");
            }
            // Creating or updating the templates is left to ImportTemplatesAsync, which receives
            // the parsed list unchanged.
            return await ImportTemplatesAsync(request, objList);
        }

        #endregion

        #region Execution
        [ActionMethod(ApiName = "execute rules", AppName = "notificationrule", Description = "execute active rules", UniqueName = "ellano_automation_activerules_execute", MethodName = "executerules", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse> ExecuteRulesAsync(ActionRequest request)
        {

            // Requests without an identity or with tenant id 0 are rejected before the shared
            // dictionary is touched, so no entry is ever added for them.
            if (request.Identity == null)
                return ActionResponse.CreateErrorResponse("401", "User not authenticated");

            if (request.Identity.TenantId == 0)
                return ActionResponse.CreateErrorResponse("401", "User not authenticated");
            // A tenant's first request creates its entry as not running, so the indexer on the
            // next line cannot miss.
            if (IsTenantsExecuting.Keys.Contains(request.Identity.TenantId) == false)
                IsTenantsExecuting.Add(request.Identity.TenantId, false);
            if (IsTenantsExecuting[request.Identity.TenantId])
            {
                return ActionResponse.CreateErrorResponse("1", "Already executing");
            }
            // The flag is set before the awaited run starts, so another call for the same tenant
            // arriving during the run gets "Already executing".
            IsTenantsExecuting[request.Identity.TenantId] = true;

            try
            {
                // The response text joins the result's Status and Message with " : ".
                var result = await _executeRulesAsync(request, 0);
                return ActionResponse.CreateSuccessResponse(result.Status.ToString() + " : " + result.Message);
            }
            catch (Exception exp)
            {
                // Clearing the flag on failure lets the tenant start again; the exception message
                // is appended directly after "Rule execution failed." with no separating space.
                IsTenantsExecuting[request.Identity.TenantId] = false;
                return ActionResponse.CreateErrorResponse("401", "Rule execution failed." + exp.Message);
            }
        }
        #endregion
    }
}
