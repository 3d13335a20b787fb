/*
 * Public entry points for creating, reading, updating and deleting meetings on a remote conference
 * service. Each method first requires a non-zero id, then builds the endpoint from a base URL.
 * Where a body is needed, it converts the conference to a ConferenceRoom, then hands off to
 * Service. No method returns anything from the server, and the async and blocking variants follow
 * the same rules.
 */
using System;
using RestSharp;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Conference;
using Ellano.Core.Helpers.Conference.Requests;

namespace Ellano.Core.Helpers
{
    public static class ConferenceHelper
    {

        /// <summary>
        /// The base URL comes from the ConferenceSettings:Url setting, or the built-in default when
        /// configuration or the key is missing; it must end with "/" because the paths are appended
        /// directly.
        /// </summary>
        private static readonly string _baseUrl = Ellano.Configurations.ConfigurationRegistry.Configuration?["ConferenceSettings:Url"] ?? "https://meet.conference.example/"; 
        /// <summary>
        /// Static initializers run in textual order, so these must stay below _baseUrl; otherwise
        /// they would be built from a null base and hold only the relative path.
        /// </summary>
        private static readonly string _createUrl = _baseUrl + "api/Meeting/create";
        private static readonly string _updateUrl = _baseUrl + "api/Meeting/update/";
        private static readonly string _removeUrl = _baseUrl + "api/Meeting/delete/";
        private static readonly string _getUrl = _baseUrl + "api/Meeting/";



        public async static Task CreateAsync(Conference.Requests.Conference obj) => await _CreateAsync(obj);
        private async static Task _CreateAsync(Conference.Requests.Conference obj)
        {
            // A null conference or a ConferenceId of 0 is skipped silently, and no request is
            // sent.
            if (obj != null && obj.ConferenceId != 0)
            {
                await Service.ExecuteAsync(_createUrl, Method.Post, ConferenceRoom.Build(obj));
            }
        }
        public async static Task GetAsync(long Id)
        {
            if (Id != 0)
            {
                // For Id 42 the request goes to the base URL plus api/Meeting/42, and the response
                // is not returned.
                await Service.ExecuteAsync(_getUrl + Id.ToString(), Method.Get);
            }
        }
        public async static Task UpdateAsync(Conference.Requests.Conference obj)
        {
            if (obj != null && obj.ConferenceId != 0)
            {
                // Update carries the id both in the path and inside the serialized body.
                await Service.ExecuteAsync(_updateUrl + obj.ConferenceId.ToString(), Method.Post, ConferenceRoom.Build(obj));
            }
        }

        public async static Task DeleteAsync(long Id)
        {
            if (Id != 0)
            {
                // Delete is sent as a POST with no body, not as an HTTP DELETE.
                await Service.ExecuteAsync(_removeUrl + Id.ToString(), Method.Post);
            }
        }



        /// <summary>
        /// The blocking variants mirror the async ones, with the same guards and endpoints, and
        /// hold the calling thread until the request finishes.
        /// </summary>
        public static void Create(Conference.Requests.Conference obj) => _Create(obj);
        private static void _Create(Conference.Requests.Conference obj)
        {
            if (obj != null && obj.ConferenceId != 0)
            {
                Service.Execute(_createUrl, Method.Post, ConferenceRoom.Build(obj));
            }
        }
        public static void Get(long Id)
        {
            if (Id != 0)
            {
                Service.Execute(_getUrl + Id.ToString(), Method.Get);
            }
        }
        public static void Update(Conference.Requests.Conference obj)
        {
            if (obj != null && obj.ConferenceId != 0)
            {
                Service.Execute(_updateUrl + obj.ConferenceId.ToString(), Method.Post, ConferenceRoom.Build(obj));
            }
        }

        public static void Delete(long Id)
        {
            if (Id != 0)
            {
                Service.Execute(_removeUrl + Id.ToString(), Method.Post);
            }
        }



    }
}
