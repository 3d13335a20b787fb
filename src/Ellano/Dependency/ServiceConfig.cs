using Microsoft.Extensions.DependencyInjection;

namespace Ellano.Dependency
{
    public static class ServiceConfig
    {
        /// <summary>
        /// The platform's managers live in the Ellano container (DIType.Unity), which takes
        /// registrations after the service provider is built; the service collection keeps only
        /// what ASP.NET Core itself hands out.
        /// </summary>
        public static void BuildCollection(IServiceCollection services)
        {
        }
    }
}
