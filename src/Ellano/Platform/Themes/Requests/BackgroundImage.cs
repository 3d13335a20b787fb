/*
 * A request carrying a background image: its id, a thumbnail string, a default flag, and the image
 * itself as a File from Ellano.Core.Helpers.Files.Requests.
 */
using Ellano.Platform.Data;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Requests
{
    public class BackgroundImage : BaseRequest, IRequest
    {
        #region "Constructors"

        public BackgroundImage()
        {

        }
        #endregion

        #region "Properties"

        /// <summary>
        ///  Id that uniquely identifies this BackgroundImage
        /// </summary>
        public long BackgroundImageId { get; set; }

        public string Thumbnail { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// A reference property, so it stays null unless a caller sets it.
        /// </summary>
        public File FileData { get; set; }
        #endregion
    }
}
