/*
 * Gives static access to SignalR in two ways. Get<T> returns a hub context registered in
 * HubRegistry<T> under the hub's type name, or null if none is registered. GetHubConnection hands
 * out client connections cached per URL, under a lock. It starts a fresh connection when the
 * cached one is missing or not Connected.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;

namespace Ellano.Platform.Communications.Core
{
    public class HubHelper
    {
        static IDictionary<string, HubConnection> hubconnections=new Dictionary<string, HubConnection>();
        static readonly object hubconnectionsLock = new object();
        public static IHubContext<T> Get<T>() where T : Hub
        {
            IHubContext<T> Hubcontext = null;
            string hubname = GetHubName<T>();
            if (HubRegistry<T>.Hubs.ContainsKey(hubname))
            return HubRegistry<T>.Hubs[hubname];
            return Hubcontext;
        }

        static string GetHubName<T>()
        {
            // T needs a public parameterless constructor. The instance serves only to read its
            // type name, e.g. NotificationHub yields "NotificationHub".
            T instance = Activator.CreateInstance<T>(); 
            Type type = instance.GetType();

            return type.Name;
        }

        public static HubConnection GetHubConnection(string huburl)
        {
            lock (hubconnectionsLock)
            {
            if (hubconnections.ContainsKey(huburl))
            {
                if (hubconnections[huburl].State == HubConnectionState.Connected)
                {
                    return hubconnections[huburl];
                }
                else return StartHubConnection(huburl);
            }
            else return StartHubConnection(huburl);
            }
        }

        static HubConnection StartHubConnection(string huburl)
        {
            HubConnection hubConnection = new HubConnectionBuilder().WithUrl(huburl).Build();

            // Blocks until the start finishes. A failed start throws out of Wait before the cache
            // is touched, so any older entry stays in place.
            hubConnection.StartAsync().Wait();

            if (!hubconnections.ContainsKey(huburl))
                hubconnections.Add(huburl, hubConnection);
            else
                hubconnections[huburl] = hubConnection;

            return hubconnections[huburl];
        }
    }

    class HubRegistry<T> where T : Hub
    {
        public static IDictionary<string, IHubContext<T>> Hubs = new Dictionary<string, IHubContext<T>>();
    }
}
