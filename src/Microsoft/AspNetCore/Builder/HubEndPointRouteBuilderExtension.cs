/*
 * Adds MapEllanoHubs so Startup's endpoint setup can call it and pass the route builder to
 * HubMapper.MapHubs.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Ellano.Web.Server;

namespace Microsoft.AspNetCore.Builder
{
    public static class HubEndPointRouteBuilderExtension
    {

        public static void MapEllanoHubs(this IEndpointRouteBuilder endpoints)
        {
            HubMapper.MapHubs(endpoints);
        }



    }
}
