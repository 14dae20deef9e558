/*
 * Adds a globally open port entry for the running executable to the Windows firewall through its
 * COM objects. OpenPort names the entry after the executable's file name without extension and
 * adds it to the domain, standard and current profiles, in that order. It returns false if any
 * step throws and true otherwise. A failure partway leaves the profiles added before it in place.
 */
using System;
using NetFwTypeLib;

namespace midaTra
{
    public static class FireWallControl
    {
        /// <summary>
        /// open exe port on firewall
        /// </summary>
        /// <param name="port"></param>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public static bool OpenPort(int port, string protocol = "TCP")
        {
            try
            {
                string exeName = System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);

                // Each NetFwAddPorts call creates its own manager and port objects, so the three
                // profile additions are independent. An exception in a later call does not undo an
                // earlier one.
                NetFwAddPorts(exeName, port, protocol, NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_DOMAIN);
                NetFwAddPorts(exeName, port, protocol, NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_STANDARD);
                NetFwAddPorts(exeName, port, protocol, NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_CURRENT);
            }
            catch 
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mono has no COM; there the stand-in of stubs/firewall (compiled in off Windows) has the ProgID's name.
        /// </summary>
        private static Type ComType(string progId)
        {
            try { return Type.GetTypeFromProgID(progId); }
            catch (NotImplementedException) { return Type.GetType(progId); }
        }

        private static void NetFwAddPorts(string name, int port, string protocol, NET_FW_PROFILE_TYPE_ profileType)
        {
            NetFwTypeLib.INetFwMgr fwMgr = (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(ComType("HNetCfg.FwMgr"));
            NetFwTypeLib.INetFwOpenPort openPort = (NetFwTypeLib.INetFwOpenPort)Activator.CreateInstance(ComType("HNetCfg.FwOpenPort"));

            openPort.Name = name;
            openPort.Port = port;
            // The protocol match ignores case, and anything other than "TCP" becomes UDP. For
            // example "tcp" gives TCP, while "udp" or "xyz" give UDP.
            if (protocol.ToUpper() == "TCP")
            {
                openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            }
            else
            {
                openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
            }
            // NET_FW_SCOPE_ALL leaves the port open to every remote address.
            openPort.Scope = NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
            openPort.Enabled = true;
            NetFwTypeLib.INetFwProfile targetProfile = fwMgr.LocalPolicy.GetProfileByType(profileType);
            targetProfile.GloballyOpenPorts.Add(openPort);
        }
    }
}
