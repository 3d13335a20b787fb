namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;

    /// <summary>
    /// Widget Design class
    /// </summary>
    public class WidgetDesign : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets WidgetDesignId
        /// </summary>
        public long WidgetDesignId { get; set; }

        /// <summary>
        /// Gets or sets WidgetDesignName
        /// </summary>
        public string WidgetDesignName { get; set; }

        /// <summary>
        /// Gets or sets HtmlUrl
        /// </summary>
        public string HtmlUrl { get; set; }

        /// <summary>
        /// Gets or sets WidgetLayoutId
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        /// Gets or sets UniqueName
        /// </summary>
        public string UniqueName { get; set; }

        /// <summary>
        /// Gets or sets ImageUrl
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Validate Api Method
        /// </summary>
        /// <param name="request">request parameter</param>
        /// <returns>gets ActionResponse Obj</returns>
        public new ActionResponse Validate(ActionRequest request)
        {
            // This method hides the base Validate with "new" rather than overriding it. A call
            // through a BaseRequest or IRequest reference reaches the base method, not this one. A
            // call on a WidgetDesign reference returns null, not an ActionResponse, so such a
            // caller has to handle a null result.
            return null;
        }
    }
}
