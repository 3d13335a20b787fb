namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Data;

    /// <summary>
    /// DynamicParameters class
    /// </summary>
    public class DynamicParameters
    {
        /// <summary>
        /// Gets or sets InstalledAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Gets or sets Query
        /// </summary>
        public string Query { get; set; }

        /// <summary>
        /// Gets or sets Parameters
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// Gets or sets GroupBy;
        /// </summary>
        public string GroupBy { get; set; }

        /// <summary>
        /// Gets or sets OrderBy;
        /// </summary>
        public string OrderBy { get; set; }

        /// <summary>
        /// Gets or sets QueryTypeId;
        /// </summary>
        public long QueryTypeId { get; set; }

        /// <summary>
        /// Gets or sets InputParameters
        /// </summary>
        public List<HiddenParameters> InputParameters { get; set; }
    }
}
