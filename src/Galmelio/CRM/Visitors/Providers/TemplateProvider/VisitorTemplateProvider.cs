/*
 * Describes visitor print templates to the template system under the Visitors group and app key,
 * and produces their HTML by delegating to IVisitorManager.GetVisitorshtmlAsync. Only GetHtmlAsync
 * does real work; the subject, body, synchronous HTML and PDF members return empty strings or
 * null.
 */
using System;
using System.Threading.Tasks;
using Galmelio.CRM.Visitors.Infos;
using Galmelio.CRM.Visitors.Managers;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Templates.Providers;

namespace Galmelio.CRM.Visitors.Providers.TemplateProvider
{
    public class VisitorTemplateProvider : BaseManager, ITemplateProvider
    {
        public string GroupName
        {
            get { return "Visitors"; }
        }

        public string Notes
        {
            get { return "Visitors Template"; }
        }

        public Package ProviderClass
        {
            // Built from this type's assembly-qualified name, so it names the concrete provider
            // class.
            get { return new Package(this.GetType().AssemblyQualifiedName); }
        }

        public string ViewName
        {
            get { return "Ellano_TemplateProviders"; }
        }

        public string RefColumn
        {
            get { return null; }
        }

        public UniqueKey SystemName
        {
            get { return TemplateProviders.Visitors; }
        }

        public string TemplateProviderName
        {
            get { return "Visitor Template"; }
        }

        public string GetSubject(SelectRequest request, string RefId, string SqlWhere)
        {
            return string.Empty;
        }

        public string GetBody(SelectRequest request, string RefId, string SqlWhere)
        {
            return string.Empty;
        }
        public UniqueKey AppProviderUniqueName
        {
            get
            {
                return Apps.Visitors;
            }
        }

        /// <summary>
        /// TemplateId and IsExcise are ignored because the manager picks the template itself from
        /// the templates stored for this provider. When rendering fails, the error message text is
        /// returned in place of HTML, so callers get a string either way and cannot tell the two
        /// apart by type.
        /// </summary>
        public async Task<string> GetHtmlAsync(SelectRequest srequest, long TemplateId, bool IsExcise,  long visitorid)
        {
            IVisitorManager manager = DependencyConfig.Resolve<IVisitorManager>();
            var templateText= await manager.GetVisitorshtmlAsync(srequest, visitorid);
            if (templateText.Result != null)
            {
                return templateText.Result.PrintHTML;
            }
            else
            {
                return templateText.Message;
            }
        }

        public string GetHtml(SelectRequest srequest, long TemplateId, bool IsExcise, long Id)
        {
            return null;
        }

        public string GenerateTemplatePdf(SelectRequest srequest, long TemplateId, long Id)
        {
            return null;
        }

        public Task<string> GenerateTemplatePdfAsync(SelectRequest srequest, long TemplateId, long Id)
        {
            return null;
        }
    }
}
