/*
 * Holds a saved search template for an installed page: its name and text, its roles and users as
 * strings, its status, and its created and last-updated stamps. It is a plain class with no query
 * or table name.
 */
using System;

namespace Ellano.Platform.Themes.Infos
{
    public class SearchTemplate
    {
        #region "Properties"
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

    }
}
