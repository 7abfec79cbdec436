using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;

namespace AlleTia
{
    /// <summary>
    /// Keeps a share mapped from construction until Dispose or the finalizer cancels it.
    /// </summary>
    public class NetworkConnection : IDisposable
    {
        string _networkName;
        bool _connected;
        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);
        [DllImport("mpr.dll")]

        private static extern int WNetCancelConnection2(string name, int flags, bool force);

        public NetworkConnection(string networkName, NetworkCredential credentials)
        {
            _networkName = networkName;

            // Cuts at the first backslash from index 3 on: "\\srv\share\dir" becomes "\\srv"; a
            // bare "\\srv" stays as it is.
            var end = networkName.IndexOf(@"\", 3);
            _networkName = end < 0 ? networkName : networkName.Substring(0, end);

            var netResource = new NetResource()
            { Scope = ResourceScope.GlobalNetwork, ResourceType = ResourceType.Any, DisplayType = ResourceDisplaytype.Network, RemoteName = _networkName };

            if (!string.IsNullOrEmpty(credentials.Domain) && credentials.UserName.Contains(credentials.Domain))

            {
                credentials.UserName = credentials.UserName.Substring(credentials.UserName.IndexOf(@"\") + 1);
            }

            var userName = string.IsNullOrEmpty(credentials.Domain) ? credentials.UserName : string.Format(@"{0}\{1}", credentials.Domain, credentials.UserName);

            var result = WNetAddConnection2(netResource, credentials.Password, userName, 0);

            if (result != 0)
            {
                throw new Win32Exception(result);
            }
            _connected = true;
        }

        ~NetworkConnection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Force is true, so the mapping is dropped even with open files. A connection that
            // failed is not cancelled: the server's name may be held by another connection.
            if (_connected)
            {
                WNetCancelConnection2(_networkName, 0, true);
            }
        }
    }
}
