using System.Net;
using System.Net.NetworkInformation;

namespace BrareTra.RALNOTEC.BootstrapUI
{
    /// <summary>
    /// Holds the IIS web port choices; defaults are the standard HTTP 80 and HTTPS 443 until
    /// detection or the wizard changes them.
    /// </summary>
    internal class IISOptions
    {
        public IISOptions()
        {
            IISInstalled = false;
            HttpPort = 80;
            SSLPort = 443;
        }

        public bool IISInstalled { get; set; }

        public ushort HttpPort { get; set; }

        public ushort SSLPort { get; set; }

        public bool UsingNonStandardPorts
        {
            // True if either port differs from its standard value, e.g. 80/444 counts as
            // non-standard.
            get { return (HttpPort != 80 || SSLPort != 443); }
        }

        public IISOptions Copy()
        {
            // A shallow copy is enough because every member is a value type.
            return MemberwiseClone() as IISOptions;
        }

        /// <summary>
        /// Check whether we are currently using a port that is already in use.
        /// </summary>
        public bool CheckPortsInUse()
        {
            // Only active TCP listeners are checked, so a port held by a socket that is not
            // listening is not reported.
            IPEndPoint[] ipEndpoints = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();

            bool inUse = false;
            foreach (IPEndPoint endPoint in ipEndpoints)
            {
                // Check whether they are already in use.
                if (endPoint.Port == HttpPort || endPoint.Port == SSLPort)
                {
                    inUse = true;   // One of the ports is in use, so we need to use another set of ports.
                    break;
                }
            }

            return inUse;
        }
    }
}
