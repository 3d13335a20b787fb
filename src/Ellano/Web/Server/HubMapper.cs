/*
 * Finds every IHubProvider through reflection, maps each hub pattern it returns to a SignalR
 * endpoint, and later stores each mapped hub's context in a registry. The non-generic class turns
 * runtime Type values into calls on the generic HubMapper<T>. MapHubs must run before
 * AddHubServices, because AddHubServices only walks the hub types that MapHubs recorded.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SignalR;
using Ellano.Core.Helpers;
using Ellano.Dependency;

namespace Ellano.Web.Server
{
    public static class HubMapper
    {
        /// <summary>
        /// Shared between the two public methods: MapHubs appends each mapped hub type here, and
        /// AddHubServices reads them back.
        /// </summary>
        private static List<Type> _hubTypes = new List<Type>();
        public static void MapHubs(IEndpointRouteBuilder endpoints)
        {
            var patterns = GetHubPatterns();
            foreach (HubPattern pattern in patterns)
            {
                _hubTypes.Add(pattern.Hub);
                Type[] typeArgs = new Type[] { pattern.Hub };
                object[] objargs = new object[] { endpoints, pattern.Pattern };

                InvokeGenric(typeArgs, objargs, "MapHub");
            }
        }
        public static void AddHubServices(IServiceProvider services)
        {
            foreach (Type hubType in _hubTypes)
            {

                Type[] typeArgs = new Type[] { hubType };
                object[] objargs = new object[] { services };

                InvokeGenric(typeArgs, objargs, "AddService");
            }
        }
        /// <summary>
        /// Closes HubMapper&lt;&gt; over the given types, creates an instance, and invokes the
        /// public method named by the method argument, so that name must match a public method of
        /// HubMapper&lt;T&gt;.
        /// </summary>
        private static void InvokeGenric(Type[] typeArgs, object[] objargs, string method)
        {

            Type baseType = typeof(HubMapper<>);
            Type tobj = baseType.MakeGenericType(typeArgs);
            object instance = Activator.CreateInstance(tobj);
            instance.GetType().GetMethod(method).Invoke(instance, objargs);
        }
        private static List<HubPattern> GetHubPatterns()
        {
            List<HubPattern> patterns = new List<HubPattern>();
            var mSvc = DependencyConfig.Resolve<IReflectionHelper>();

            var hubProviders = mSvc.FindClassesOfType(typeof(IHubProvider), false);

            foreach (var provider in hubProviders)
            {
                IHubProvider concreteProvider = (IHubProvider)Activator.CreateInstance(provider, true); //to invoke the default constructor which is private
                patterns.AddRange(concreteProvider.Map());
            }
            return patterns;
        }
    }
    public class HubMapper<T> where T : Hub
    {
        public void MapHub(IEndpointRouteBuilder endpoints, string pattern)
        {
            endpoints.MapHub<T>(pattern);
        }
        public void AddService(IServiceProvider services)
        {
            // The entry is keyed by the hub's simple type name, so two hubs with the same name in
            // different namespaces share one entry and the later one replaces the earlier.
            Ellano.Platform.Communications.Core.HubRegistry<T>.Hubs[typeof(T).Name] = (IHubContext<T>)services.GetService(typeof(IHubContext<T>));
        }
    }
}
