/*
 * A request describing a display mode: a name, tenant and palette ids, and color strings for the
 * primary, transparent primary, secondary and highlight colors and for the text colors. Theme
 * requests carry a list of these.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Themes.Requests
{
    public class DisplayMode : BaseRequest, IRequest
    {
        #region "Constructors"

        public DisplayMode()
        {

        }
        #endregion

        #region "Properties"

        /// <summary>
        ///  Id that uniquely identifies this DisplayMode
        /// </summary>
        public long DisplayModeId { get; set; }

        /// <summary>
        /// Colors are plain strings; nothing in this class checks their format.
        /// </summary>
        public string PrimaryColor { get; set; }
        public string TransparentPrimaryColor { get; set; }

        public string SecondaryColor { get; set; }

        public string HighlightColor { get; set; }

        public string PrimaryTextColor { get; set; }

        public string SecondaryTextColor { get; set; }

        public string DisplayModeName { get; set; }

        public long TenantId { get; set; }
        public long PaletteId { get; set; }
        public string HighlightTextColor { get; set; }
        #endregion

    }
}
