namespace Ellano.Platform.Middleware
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Http;
    using System.Text;
    using System.Net;

    /// <summary>
    /// Anti-XSS middleware fro ASP.NET Core
    /// </summary>
    public class AntiXssMiddleware
    {
        private readonly RequestDelegate _next;

        private ErrorResponse _error;

        // By default return bad requests for any dangerous input found
        private readonly int _statusCode = 400;

        public AntiXssMiddleware(RequestDelegate next)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
        }

        /// <summary>
        /// Checks run in this order: the path, the decoded query, then the body. The first match
        /// returns 400 and the rest of the pipeline is skipped.
        /// </summary>
        public async Task Invoke(HttpContext context)
        {
            // Check Url Path
            if (!string.IsNullOrWhiteSpace(context.Request.Path.Value))
            {
                string url = context.Request.Path.Value;
                if (CrossSiteScriptingValidation.IsDangerousString(url, out int matchIndex))
                {
                    await RespondWithAnError(context).ConfigureAwait(false);
                    return;
                }
            }

            // Check Query String
            if (!string.IsNullOrWhiteSpace(context.Request.QueryString.Value))
            {
                // Decoding first means percent-encoded markup is checked too: "%3Cscript%3E" is
                // seen as "<script>".
                string queryString = WebUtility.UrlDecode(context.Request.QueryString.Value);

                if (CrossSiteScriptingValidation.IsDangerousString(queryString, out int matchIndex))
                {
                    await RespondWithAnError(context).ConfigureAwait(false);
                    return;
                }
            }

            // The original stream is kept so it can be put back once the buffered copy is no
            // longer needed.
            var originalBody = context.Request.Body;

            try
            {
                // The whole body is copied into memory, so large uploads are held in full before
                // any check.
                var content = await ReadRequestBody(context);

                if (CrossSiteScriptingValidation.IsDangerousString(content, out int matchIndex))
                {
                    await RespondWithAnError(context).ConfigureAwait(false);

                    // Do not continue to next middleware. Return response.
                    return;
                }

                await _next(context).ConfigureAwait(false);
            }
            finally
            {
                // Replace http request body with the original stream
                // Stops the buffering, and preventing the body form being left open
                context.Request.Body = originalBody;
            }
        }

        private static async Task<string> ReadRequestBody(HttpContext context)
        {
            var buffer = new MemoryStream();
            // Copy existing request body stream to our new buffer
            await context.Request.Body.CopyToAsync(buffer);

            // Assign new buffered request body to Http request
            context.Request.Body = buffer;
            // The stream must be rewound after the copy, or the reader would start at the end and
            // return an empty string.
            buffer.Position = 0;

            // The body is read as UTF-8 whatever the request's Content-Type says.
            Encoding encoding = Encoding.UTF8;

            // Read from new buffer (as request.Body)
            string requestContent = await new StreamReader(buffer, encoding).ReadToEndAsync();

            // Reset stream position ready for next middleware
            context.Request.Body.Position = 0;

            return requestContent;
        }

        private async Task RespondWithAnError(HttpContext context)
        {
            // Clear discards headers and status already set. ASP.NET Core throws if the response
            // has already started.
            context.Response.Clear();

            CrossSiteScriptingValidation.AddHeaders(context.Response.Headers);

            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.StatusCode = _statusCode;

            if (_error == null)
            {
                // The error object is built on first use and reused for every rejected request.
                _error = new ErrorResponse()
                {
                    Description = "Vulnerable content detected in postdata !!",
                    ErrorCode = 500
                };
            }
            await context.Response.WriteAsync(CrossSiteScriptingValidation.ToJSON(_error));
        }
    }

    public static class AntiXssMiddlewareExtension
    {
        /// <summary>
        /// Add the middleware to your Configure method in your Startup.cs
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        public static IApplicationBuilder UseAntiXssMiddleware(this IApplicationBuilder builder)
        {
            // Only requests that pass through this point in the pipeline are checked. Components
            // registered before it see the body unchecked.
            return builder.UseMiddleware<AntiXssMiddleware>();
        }

    }

    public class ErrorResponse
    {
        public int ErrorCode { get; set; }
        public string Description { get; set; }
    }
}
