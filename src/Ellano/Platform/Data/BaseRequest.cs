/*
 * Gives requests a remote id and status id, plus validation that succeeds unless ValidateAsync is
 * overridden. Validate blocks on the result of ValidateAsync.
 */
using System.Threading.Tasks;

namespace Ellano.Platform.Data
{
    public class BaseRequest
    {       
        public string RemoteId { get; set; }
        public int StatusId { get; set; }

        public virtual async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            // Returns success with no data. The method has no await, so its task is already
            // complete.
            return ActionResponse.CreateSuccessResponse("Success",null);
        }

        /// <summary>
        /// IRequest's synchronous form, for requests that only override ValidateAsync.
        /// </summary>
        public virtual ActionResponse Validate(ActionRequest request)
        {
            return ValidateAsync(request).GetAwaiter().GetResult();
        }
    }
}
