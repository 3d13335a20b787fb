using System;

namespace Ellano.Platform.DataSources.Requests
{
    /// <summary>
    /// A DateTime left unset is DateTime.MinValue, so all four dates must be set by the caller
    /// before any comparison uses them.
    /// </summary>
    public class GetApiOptions : ApiOptions
    {
        /// <summary>
        /// Used for sending additional information related to a GET request (e.g: ?Id=1)
        /// </summary>
        public string QueryString { get; set; }

        /// <summary>
        /// Used during comparison calculations
        /// </summary>
        public DateTime FromDate { get; set; }

        /// <summary>
        /// Used during comparison calculations
        /// </summary>
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Used during comparison calculations
        /// </summary>
        public DateTime CompareFromDate { get; set; }

        /// <summary>
        /// Used during comparison calculations
        /// </summary>
        public DateTime CompareToDate { get; set; }
    }
}
