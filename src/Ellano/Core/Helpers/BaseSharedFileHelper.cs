using System.Net;
using System.Net.Http;
using RestSharp;
using Ellano.Core.Helpers.API;
using Ellano.Core.Helpers.Http;
using Ellano.Core.Helpers.Web;

namespace Ellano.Core.Helpers
{
    /// <summary>
    /// The clients SharedFileHelper talks to the remote file service ("FileUpload/*") with: a REST
    /// request whose parameters go as a form post, a multipart post for file bodies, and a web
    /// client for large uploads.
    /// </summary>
    public abstract class BaseSharedFileHelper
    {
        protected internal APIRequest GetRequest(string url)
        {
            return new APIRequest() { RestClient = new RestClient(), RestRequest = new RestRequest(url, Method.Post) };
        }

        protected internal HttpPostRequest PostHttpRequest()
        {
            return new HttpPostRequest() { HttpClient = new HttpClient(), Requestcontent = new MultipartFormDataContent() };
        }

        protected internal WebClientRequest GetWebClient()
        {
            return new WebClientRequest() { ClientRequest = new WebClient() };
        }
    }
}

namespace Ellano.Core.Helpers.API
{
    public class APIRequest
    {
        public RestClient RestClient { get; set; }
        public RestRequest RestRequest { get; set; }
    }
}

namespace Ellano.Core.Helpers.Http
{
    public class HttpPostRequest
    {
        public HttpClient HttpClient { get; set; }
        public MultipartFormDataContent Requestcontent { get; set; }
    }
}

namespace Ellano.Core.Helpers.Web
{
    public class WebClientRequest
    {
        public WebClient ClientRequest { get; set; }
    }
}
