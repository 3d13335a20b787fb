/*
 * Carries a message recipient addressed by user, by mail address or by phone number, with its
 * type, status, secondary flag and viewed date.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Keys;
using System;

namespace Ellano.Platform.Communications.Requests
{
    public class Recipient: BaseRequest, IRequest
    {
        #region Public Properties
        public long MessageId { get; set; }

        public long MessageRecipientId { get; set; }

        public Guid RefGuid { get; set; }

        public long ToUserId { get; set; }

        public string  ToEllanoId { get; set; }

        public string ToUserMailAddress { get; set; }

        public RecipientStatus RecipientStatus { get; set; }

        public string AddlDetails { get; set; }

        public RecipientType RecipientType { get; set; }

        /// <summary>
        /// ViewedDate is not nullable, so a recipient whose date was never set holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime  ViewedDate { get; set; }

        public bool IsSecondary { get; set; }

        public string PhoneNumber { get; set; }

        /// <summary>
        /// ToRecipientType is a separate enum from RecipientType, and each recipient keeps both.
        /// </summary>
        public ToRecipientType ToRecipientType { get; set; }

        #endregion

        #region Public Methods

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        #endregion
    }
}
