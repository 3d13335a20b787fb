/*
 * Factory methods for typed read responses. The error forms set Status to Error with a code and
 * either a message or a list of errors. The success form sets Status to Success with an empty
 * code, the result and a total record count that defaults to 0.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Data
{
    public class SelectResponse : SelectResponse<string>
    {
        public static SelectResponse CreateErrorResponse(string code, string error)
        {
            return new SelectResponse { Code = code, Errors = null, Message = error, Status = ResponseStatus.Error };
        }
    }

    public class SelectResponse<T> : Response<T>
    {

        public static SelectResponse<T> CreateErrorResponse(string code, IEnumerable<string> errors)
        {
            // Message is set to "Failed", but it reads back as the joined errors whenever the list
            // has items.
            return new SelectResponse<T> { Code = code, Errors = errors, Message = "Failed", Status = ResponseStatus.Error };
        }

        public static SelectResponse<T> CreateErrorResponse(string code, string message)
        {
            return new SelectResponse<T> { Code = code, Errors = null, Message = message, Status = ResponseStatus.Error };
        }

        public static SelectResponse<T> CreateSuccessResponse(string message, T result, long totalRecords = 0)
        {
            return new SelectResponse<T>
            {
                Code = "",
                Errors = null,
                Message = message,
                Status = ResponseStatus.Success,
                Result = result,
                TotalRecords = totalRecords
            };
        }
    }
}
