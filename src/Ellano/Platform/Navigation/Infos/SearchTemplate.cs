/*
 * Plain data holder for a saved search template tied to an installed page, with its text, role and
 * user strings and audit fields. Unlike the other types here, it has no base class, table name or
 * sort.
 */
using System;

namespace Ellano.Platform.Navigation.Infos
{
    public class SearchTemplate
    {
        #region Persistent Properties

        public int SearchTemplateId { get; set; }

        public string SearchTemplateName { get; set; }

        public int InstalledPageId { get; set; }

        public string Roles { get; set; }

        public string Users { get; set; }

        public DateTime CreatedDate { get; set; }

        public int CreatedBy { get; set; }

        public int LastUpdatedBy { get; set; }

        public DateTime LastUpdatedDate { get; set; }

        public int StatusId { get; set; }

        public string TemplateText { get; set; }
        #endregion

        public SearchTemplate()
        {
        }
    }
}
