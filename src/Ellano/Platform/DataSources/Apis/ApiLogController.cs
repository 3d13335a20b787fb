/*
 * Declares an ASP.NET Core API controller derived from BaseApiController that adds no actions of
 * its own.
 */
using Microsoft.AspNetCore.Mvc;
using Ellano.Platform.Apis;
using Ellano.Platform.DataSources.Entities;

namespace Ellano.Platform.DataSources.Apis
{
    [ApiController]
    public class ApiLogController : BaseApiController
    {
        public ApiLogController()
        {
        }

    }
}
