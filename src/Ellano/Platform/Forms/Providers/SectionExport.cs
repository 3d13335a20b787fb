/*
 * The export form of a section: it names its form by unique id, stores the section type as an int,
 * holds display flags and a parent div id, and nests its FormPropertyExport entries.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{
    public class SectionExport : BaseProvider
    {
        public string FormUniqueId { get; set; }
        public string SectionName { get; set; }
        public int SectionType { get; set; }
        public bool EnableAutoCollapse { get; set; }
        public bool HideSection { get; set; }
        public bool HyperLinkSection { get; set; }
        public List<FormPropertyExport> FormPropertiesList { get; set; }     
        public string ParentDivId { get; set; }
    }
}
