/*
 * Finds hub route patterns from every IHubProvider implementation and maps each hub with SignalR
 * when endpoints are built, recording the hub types as it goes. Later, the first call to
 * GetEllanoHubServices fetches IHubContext<T> for each recorded type and stores it in HubRegistry
 * under the hub's class name. MapEllanoHubs must therefore run first: otherwise the type list is
 * empty, the once-only flag is still set, and the registry is never filled.
 */
using System;
using System.Collections.Generic;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using System.Reflection;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class HubServiceProviderExtension
    {
        static readonly object _lock = new object();
        static bool _added;

        /// <summary>
        /// Fills the hub registry from the request services once, so that HubHelper.Get finds the
        /// hub contexts.
        /// </summary>
        public static void GetEllanoHubServices(this IServiceProvider services)
        {
            // The lock and flag make the fill happen once, even when many requests arrive
            // together.
            lock (_lock)
            {
                if (_added)
                    return;
                Ellano.Web.Server.HubMapper.AddHubServices(services);
                // The flag is set even when no hub types were recorded, so a call made before
                // mapping is never repeated.
                _added = true;
            }
        }
    }
}
namespace Microsoft.AspNetCore.Builder
{
    public static class HubEndPointRouteBuilderExtension
    {
        public static void MapEllanoHubs(this IEndpointRouteBuilder endpoints)
        {
            Ellano.Web.Server.HubMapper.MapHubs(endpoints);
        }
    }
}

namespace Ellano.Web.Server
{
    /// <summary>
    /// Helper class to map HUBs
    /// </summary>
    public static class HubMapper
    {
        /// <summary>
        /// Static, so it is shared across calls, and it collects one entry per pattern; a hub
        /// mapped under two patterns appears twice.
        /// </summary>
        static List<Type> _hubTypes = new List<Type>();

        public static void MapHubs(IEndpointRouteBuilder endpoints)
        {
            var hubPatterns = GetHubPatterns();
            foreach (var pattern in hubPatterns)
            {
                _hubTypes.Add(pattern.Hub);
                // Mapping goes through the closed HubMapper<T>, because endpoints.MapHub<T> needs
                // the hub type at compile time.
                InvokeGenric(new Type[] { pattern.Hub }, new object[] { endpoints, pattern.Pattern }, "MapHub");
            }
        }

        public static void AddHubServices(IServiceProvider services)
        {
            foreach (var type in _hubTypes)
            {
                InvokeGenric(new Type[] { type }, new object[] { services }, "AddService");
            }
        }

        /// <summary>
        /// To invoke genric methods in other project where type is not available as class library project cannot have reference to its consumer for type
        /// </summary>
        /// <param name="typeArgs"></param>
        /// <param name="objargs"></param>
        /// <param name="method"></param>
        static void InvokeGenric(Type[] typeArgs, object[] objargs, string method)
        {
            Type typeDef = typeof(HubMapper<>);
            // MakeGenericType throws if a type is not a Hub, since HubMapper<T> constrains T to
            // Hub.
            Type constructed = typeDef.MakeGenericType(typeArgs);
            object activated = Activator.CreateInstance(constructed);
            activated.GetType().GetMethod(method).Invoke(activated, objargs);
        }
        static List<HubPattern> GetHubPatterns()
        {
            List<HubPattern> result = new List<HubPattern>();
            IReflectionHelper reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
            IEnumerable<Type> typeProviders = reflectionHelper.FindClassesOfType(typeof(IHubProvider), false);
            foreach (var type in typeProviders)
            {
                // Passing true lets a provider with a non-public parameterless constructor be
                // created.
                IHubProvider provider = (IHubProvider)Activator.CreateInstance(type, true);
                result.AddRange(provider.Map());
            }
            return result;
        }
    }
    public class HubMapper<T> where T : Microsoft.AspNetCore.SignalR.Hub
    {
        public void MapHub(IEndpointRouteBuilder endpoints, string pattern)
        {
            endpoints.MapHub<T>(pattern);
        }

        public void AddService(IServiceProvider services)
        {
            var context = (Microsoft.AspNetCore.SignalR.IHubContext<T>)services.GetService(typeof(Microsoft.AspNetCore.SignalR.IHubContext<T>));
            // A later registration under the same class name overwrites the earlier context.
            Ellano.Platform.Communications.Core.HubRegistry<T>.Hubs[typeof(T).Name] = context;
        }
    }
}
