using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{  
    ///<summary>
    ///This Class is used to get Report Options Data
    ///</summary>    
    [Serializable()]
    public class ReportType : BaseRequest
    {
        /// <summary>
        /// ReportTypeValue (int) is held apart from the ReportTypeId key.
        /// </summary>
        public long ReportTypeId { get; set; }
        public int ReportTypeValue { get; set; }
        public string ReportTypeName { get; set; }

        /// <summary>
        /// This always returns null. No checks are made.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
} 
