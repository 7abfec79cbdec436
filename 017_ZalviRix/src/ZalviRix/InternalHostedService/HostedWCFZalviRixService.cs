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
        }

        public ServiceHost serviceHost { get; set; }

    }

}
