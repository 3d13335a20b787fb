/*
 * Carries the data of a one-time-code request: who the code is for, which flow it belongs to, and
 * the stored and entered code values. It is serializable, and as an IRequest its Validate answers
 * with an empty response.
 */
using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class Otp : BaseRequest, IRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ContactNumber { get; set; }
        public string Email { get; set; }
        public string ContactOrEmail { get; set; }
        public string FullName { get; set; }
        public string TenantName { get; set; }
        public string EllanoId { get; set; }
        public long UserId { get; set; }
        /// <summary>
        /// IsSignup, IsRegisterUser and IsForgotPswd are independent flags, and nothing here stops
        /// more than one being true.
        /// </summary>
        public bool IsSignup { get; set; }

        public bool IsRegisterUser { get; set; }

        public bool IsForgotPswd { get; set; }

        public string EncrytedOtp { get; set; }

        public long OtpId { get; set; }

        public string UserOtp { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so it reads as DateTime.MinValue until set.
        /// </summary>
        public DateTime OtpValidateDate { get; set; }


        #region IRequest Members

        /// <summary>
        /// Returns a fresh response with no checks, whether the flags or the code fields are set or
        /// not.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }

        #endregion
    }
}
