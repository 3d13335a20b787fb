/*
 * Builds the envelopes that report an action's outcome: an untyped ActionResponse with an object
 * Result, and a typed ActionResponse<T> with the same static factories. Error factories set Status
 * to Error and keep the code they are given. Success factories set Code to "0", clear Errors and
 * set Status to Success. The shorter error overloads all lead into the three-argument one, and a
 * typed response converts implicitly to the untyped one by copying its fields.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Data
{
    /// <summary>
    /// Untyped result envelope; on success Code is "0".
    /// </summary>
    public class ActionResponse : Response
    {
        /// <summary>
        /// Holds whatever the caller returns; the one-argument success factory leaves it null.
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// The default error message is "Failed", but Message returns the joined errors whenever
        /// there are any.
        /// </summary>
        public static ActionResponse CreateErrorResponse(string code, IEnumerable<string> errors)
        {
            return CreateErrorResponse(code, "Failed", errors);
        }

        /// <summary>
        /// With no arguments, Code, Message and Errors are all null, so Message returns null rather
        /// than the base's empty default.
        /// </summary>
        public static ActionResponse CreateErrorResponse(string code = null, string message = null, IEnumerable<string> errors = null) {
            return new ActionResponse {
                Code = code,
                Message = message,
                Status = ResponseStatus.Error,
                Errors = errors
            };
        }

        /// <summary>
        /// Wraps a single error string in a one-item list.
        /// </summary>
        public static ActionResponse CreateErrorResponse(string code, string message)
        {
            // Goes through the errors overload, which stores "Failed" as the message; for ("E1",
            // "bad") Errors is ["bad"] and Message reads "bad", because errors take precedence
            // over the stored text.
            return CreateErrorResponse(code, new List<string>() { message });
        }

        public static ActionResponse CreateSuccessResponse(string message)
        {
            return new ActionResponse
            {
                Code = "0",
                Errors = null,
                Message = message,
                Status = ResponseStatus.Success
            };
        }

        public static ActionResponse CreateSuccessResponse(string message, object returnValue)
        {
            return new ActionResponse
            {
                Code = "0",
                Errors = null,
                Message = message,
                Status = ResponseStatus.Success,
                Result = returnValue
            };
        }
    }

    /// <summary>
    /// Typed twin of ActionResponse; Result comes from Response&lt;T&gt;.
    /// </summary>
    public class ActionResponse<T> : Response<T>
    {
        /// <summary>
        /// A typed response read as a plain one (e.g. returned where a Task&lt;ActionResponse&gt; is expected).
        /// </summary>
        public static implicit operator ActionResponse(ActionResponse<T> response)
        {
            if (response == null) return null;
            // Message is read through its getter, so when errors exist the copy stores their
            // joined text as its message instead of the stored one; a value-type Result is boxed
            // into the object property.
            return new ActionResponse { Code = response.Code, Message = response.Message, Status = response.Status, Errors = response.Errors, TotalRecords = response.TotalRecords, Result = response.Result };
        }

        public static ActionResponse<T> CreateErrorResponse(string code, IEnumerable<string> errors)
        {
            return CreateErrorResponse(code, "Failed", errors);
        }

        public static ActionResponse<T> CreateErrorResponse(string code = null, string message = null, IEnumerable<string> errors = null) {
            return new ActionResponse<T> {
                Code = code,
                Message = message,
                Status = ResponseStatus.Error,
                Errors = errors
            };
        }

        public static ActionResponse<T> CreateErrorResponse(string code, string message)
        {
            return CreateErrorResponse(code, new List<string>() { message });
        }

        public static ActionResponse<T> CreateSuccessResponse(string message)
        {
            // default(T) gives null for reference types and zero for numeric ones, e.g. 0 when T
            // is int.
            return CreateSuccessResponse(message, default(T));
        }

        public static ActionResponse<T> CreateSuccessResponse(string message, T result)
        {
            return new ActionResponse<T>
            {
                Code = "0",
                Errors = null,
                Message = message,
                Status = ResponseStatus.Success,
                Result = result
            };
        }
    }
}
