/*
 * Carries a call in a request: the fields of the stored call plus the recipient name, the stage id
 * and a list of call log entries.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Requests
{
    public class Call : BaseRequest, IRequest
    {
        #region Public Properties
        public long CallId { get; set; }

        public long UserId { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }

        public long FromUserId { get; set; }

        public string Duration { get; set; }

        public DateTime CallDate { get; set; }
       
        public CallType CallType { get; set; }
      
        public int CallTypeId { get; set; }
        public int AlertMeBefore { get; set; }

        public string PhoneNumber { get; set; }
        public string ToUserName { get; set; }
        public long StageId { get; set; }
        /// <summary>
        /// Each entry has its own duration, number, type and date, so one request can hold several
        /// logged calls; an unset list is null.
        /// </summary>
        public List<CallLog> CallLogs { get;  set; }
        #endregion
    }
}
