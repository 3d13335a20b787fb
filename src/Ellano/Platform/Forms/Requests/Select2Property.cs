/*
 * Carries the inputs of a Select2 lookup for a form property. These include the column, the
 * current value, the bound data, the search term, the ids already selected, an auth token, and tag
 * group, category and tag ids for tag lookups.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class Select2Property : BaseRequest
	{
	    #region Table Properties
		
		public long DocPropertyId { get; set; }
  														
		public string ColumnName { get; set; }
  														
		public long FormPropertyId { get; set; }
  														
		public string Value { get; set; }
												
		public string bindedData { get; set; }

        public string authToken { get; set; }
        public string term { get; set; }

        /// <summary>
        /// Packs several selected ids into one string.
        /// </summary>
        public string SelectedIds { get; set; }

        public long TagGroupId { get; set; }
        public long TagCatagoryId { get; set; }
        public long TagId { get; set; }
        #endregion
    }
}
