using Ellano.Data;
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Requests
{
    /// <summary>
    /// This class is used to get the data while generating viewers data
    /// </summary>
    [Serializable()]
    public class ViewerOptions : BaseRequest
    {
        ///<summary>
        /// To get and set viewer select options
        ///</summary>
        public SelectOptions Options { get; set; }

        ///<summary>
        /// To get and set viewer parameters.
        ///</summary>
        public List<Parameter> Parameters { get; set; }

        ///<summary>
        ///To get and set viewer role settings
        ///</summary>
        public Dictionary<long, string> RoleSettings { get; set; }
    }
}
