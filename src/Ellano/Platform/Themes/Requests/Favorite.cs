namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;

    /// <summary>
    /// Favorite class
    /// </summary>
    public class Favorite : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets favoriteId
        /// </summary>
        public long FavoriteId { get; set; }

        /// <summary>
        /// Gets or sets contactId
        /// </summary>
        public long ContactId { get; set; }

        /// <summary>
        /// Gets or sets installedAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets displayIndex
        /// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets type
        /// </summary>
        public int TypeId { get; set; }

        /// <summary>
        /// Gets or sets refId
        /// </summary>
        public long RefId { get; set; }
    }
}
