/*
 * Holds one logged call inside a call request: its duration, number, type and type id, date,
 * recipient name and calling user.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Requests
{
    public class CallLog : BaseRequest, IRequest
    {
        #region Public Properties

        public string Duration { get; set; }
        public string PhoneNumber { get; set; }
        public CallType CallType { get; set; }
        public DateTime CallDate { get; set; }
        public string ToUserName { get; set; }
        public long FromUserId { get; set; }
        public int CallTypeId { get; set; }
        #endregion
    }
}
