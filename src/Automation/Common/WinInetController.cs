/*
 * Gives the names of the machine's network interfaces whose operational status is Up, read through
 * the .NET network information API.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Automation.Common
{
    /// <summary>The machine's network connections.</summary>
    public static class WinInetController
    {
        /// <summary>The names of the connections that are up.</summary>
        public static List<string> Connections
        {
            get
            {
                List<string> names = new List<string>();
                foreach (NetworkInterface connection in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Interfaces in any other status, such as Down or Testing, are left out, and a
                    // new list is built on each read.
                    if (connection.OperationalStatus == OperationalStatus.Up)
                        names.Add(connection.Name);
                }
                return names;
            }
        }
    }
}
