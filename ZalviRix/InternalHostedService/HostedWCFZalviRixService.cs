using System;
using System.ServiceModel;
using Resources;



namespace ZalviRix.InternalHostedService
{
    public class HostedWCFZalviRixService
    {
        public HostedWCFZalviRixService()
        {
            string serverName = StringTable.HostName();
            serviceHost = new ServiceHost(typeof(ZalviRixServiceOperations), new Uri(StringTable.UriScheme() + serverName + StringTable.UriPath()));
            // The endpoints added by default (one per contract at the base address), sharing one
            // binding: Mono builds one listener per binding and refuses two on one address.
            var binding = new BasicHttpBinding();
            foreach (var contract in typeof(ZalviRixServiceOperations).GetInterfaces())
            {
                serviceHost.AddServiceEndpoint(contract, binding, "");
            }
        }

        public ServiceHost serviceHost { get; set; }

    }

}
