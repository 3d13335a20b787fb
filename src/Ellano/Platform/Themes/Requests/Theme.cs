/*
 * A request for a tenant's theme. It holds the ids of its layout, details view, display mode and
 * background image, and a structure flag. It also carries lists of DisplayMode and LayoutSettings
 * requests from this namespace, so one request can carry the modes and settings together.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Themes.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Themes.Requests
{
    public class Theme : BaseRequest, IRequest
    {
        #region "Constructors"

        public Theme()
        {

        }
        #endregion

        #region "Properties"

        /// <summary>
        ///  Id that uniquely identifies this Theme
        /// </summary>
        public long ThemeId { get; set; }

        public long LayoutId { get; set; }

        public long DetailsViewId { get; set; }

        public long DisplayModeId { get; set; }

        public long TenantId { get; set; }

        public long BackgroundImageId { get; set; }
        /// <summary>
        /// Both lists hold request objects, not ids, and each stays null unless set.
        /// </summary>
        public List<DisplayMode> DisplayModes { get; set; }
        public List<LayoutSettings> LayoutSettings { get; set; }

        public bool IsStructEnable { get; set; }
        #endregion
    }
}
