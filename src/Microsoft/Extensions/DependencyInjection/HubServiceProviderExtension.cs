/*
 * Adds GetEllanoHubServices to IServiceProvider, which Startup's middleware calls on each
 * request's services; its body is empty, so the call does nothing.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Microsoft.AspNetCore.SignalR;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class HubServiceProviderExtension
    {
        public static void GetEllanoHubServices(this IServiceProvider services)
        {
        }

    }
}
