/*
 * Request kinds numbered from 1, so None is 1 and default(RequestType), which is 0, names nothing.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data.Enums
{
    public enum RequestType
    {
        None = 1,

        Get = 2,

        Post = 3,

        Put = 4,

        Delete = 5,

        CustomAction = 6,

        /// <summary>
        /// These aliases share their numbers with Get, Post, Put and CustomAction, so each compares
        /// equal to its original.
        /// </summary>
        HTTP_Get = Get,
        HTTP_Post = Post,
        HTTP_Put = Put,
        Set_Data = CustomAction
    
    }
}
