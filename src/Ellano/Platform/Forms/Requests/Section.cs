/*
 * Describes a section of a form: its name, type, row position, collapse, hide and hyperlink
 * options, and the form properties it holds.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Requests
{
    public class Section: BaseRequest
	{
	    #region Table Properties
		
		public long SectionId { get; set; }
  														
		public long FormId { get; set; }
  														
		public string SectionName { get; set; }
  														
		public string FormUniqueId { get; set; }
  														
		public int SectionType { get; set; }
  														
		public long RowIndex { get; set; }

		public bool EnableAutoCollapse { get; set; }

		public bool HideSection { get; set; }
		public bool HyperLinkSection { get; set; }
		/// <summary>
		/// Nests the section's fields, just as Form.Sections nests the sections.
		/// </summary>
		public List<FormProperty> FormPropertiesList { get; set; }
		public string ParentDivId { get; set; }
        #endregion
    }
}
