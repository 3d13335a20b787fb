namespace Ellano.Platform.Themes.Requests
{
    using System;
    using Ellano.Platform.Data;

    /// <summary>
    /// SearchTemplate Class
    /// </summary>
    public class SearchTemplate : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets SearchTemplateId
        /// </summary>
        public int SearchTemplateId { get; set; }

        /// <summary>
        /// Gets or sets SearchTemplateName
        /// </summary>
        public string SearchTemplateName { get; set; }

        /// <summary>
        /// Gets or sets InstalledPageId
        /// </summary>
        public int InstalledPageId { get; set; }

        /// <summary>
        /// Gets or sets Roles
        /// </summary>
        public string Roles { get; set; }

        /// <summary>
        /// Gets or sets Users
        /// </summary>
        public string Users { get; set; }

        /// <summary>
        /// Gets or sets CreatedDate
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets CreatedBy
        /// </summary>
        public int CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets LastUpdatedBy
        /// </summary>
        public int LastUpdatedBy { get; set; }

        /// <summary>
        /// Gets or sets LastUpdatedDate
        /// </summary>
        public DateTime LastUpdatedDate { get; set; }

        /// <summary>
        /// Gets or sets StatusId
        /// </summary>
        public int StatusId { get; set; }

        /// <summary>
        /// Gets or sets TemplateText
        /// </summary>
        public string TemplateText { get; set; }
    }
}
