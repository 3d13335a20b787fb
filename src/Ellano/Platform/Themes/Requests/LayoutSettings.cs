/*
 * A request for one layout setting of a tenant. It holds the layout id with a setting value, an
 * optional logo file, flags to override or delete the logo, and a structure flag. Theme requests
 * carry a list of these.
 */
using Ellano.Platform.Data;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Requests
{
    public class LayoutSettings : BaseRequest, IRequest
    {
        #region "Constructors"

        public LayoutSettings()
        {

        }
        #endregion

        #region "Properties"

        /// <summary>
        ///  Id that uniquely identifies this LayoutSettings
        /// </summary>
        public long LayoutSettingId { get; set; }

        public long LayoutId { get; set; }

        public string SettingValue { get; set; }

        /// <summary>
        /// A File from the core file helpers' request types. As a reference property it stays null
        /// unless set.
        /// </summary>
        public File LogoData { get; set; }

        public bool IsOverrideLogo { get; set; }

        public long TenantId { get; set; }
        public bool IsLogoDelete { get; set; }
        
        public bool IsStructEnable { get; set; }
        #endregion
    }
}
