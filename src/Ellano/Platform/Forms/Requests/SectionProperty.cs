/*
 * Places a named group within a form section, with its type, width, row index and status.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class SectionProperty: BaseRequest
	{
	    #region Table Properties
		
		public long SectionPropertyId { get; set; }
  														
		public long SectionId { get; set; }
  														
		public long FormId { get; set; }
  														
		public string SectionPropertyName { get; set; }
  														
		public string GroupName { get; set; }
  														
		public int SectionType { get; set; }
  														
		public int Width { get; set; }
  														
		/// <summary>
		/// RowIndex is an int here, while Section and FormProperty hold their RowIndex as a long.
		/// </summary>
		public int RowIndex { get; set; }
  														
		public int SectionPropertyStatusId { get; set; }
		#endregion
		/// <summary>
		/// Hides the base Validate, checks nothing and returns null.
		/// </summary>
		public new ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
