// Stand-in for the Windows Firewall COM objects HNetCfg.FwMgr and HNetCfg.FwOpenPort (used by the server's
// -openFileWall). Mono has no COM, so 002 compiles this file in off Windows and FireWallControl finds these
// types by the ProgID's name. Opening a port only prints what the real firewall would be told.
using System;
using System.Collections;
using System.Collections.Generic;
using NetFwTypeLib;

namespace HNetCfg
{
    public class FwMgr : INetFwMgr
    {
        public INetFwPolicy LocalPolicy { get { return new Policy(); } }

        class Policy : INetFwPolicy
        {
            public INetFwProfile GetProfileByType(NET_FW_PROFILE_TYPE_ profileType) { return new Profile(profileType); }
        }

        class Profile : INetFwProfile
        {
            public Profile(NET_FW_PROFILE_TYPE_ type) { GloballyOpenPorts = new OpenPorts(type); }
            public INetFwOpenPorts GloballyOpenPorts { get; private set; }
        }

        class OpenPorts : INetFwOpenPorts
        {
            readonly NET_FW_PROFILE_TYPE_ type;
            readonly List<INetFwOpenPort> ports = new List<INetFwOpenPort>();
            public OpenPorts(NET_FW_PROFILE_TYPE_ type) { this.type = type; }
            public void Add(INetFwOpenPort port)
            {
                ports.Add(port);
                Console.WriteLine("firewall stand-in: open {0} port {1} for {2} ({3}, enabled={4})", port.Protocol, port.Port, port.Name, type, port.Enabled);
            }
            public IEnumerator GetEnumerator() { return ports.GetEnumerator(); }
        }
    }

    public class FwOpenPort : INetFwOpenPort
    {
        public string Name { get; set; }
        public NET_FW_IP_PROTOCOL_ Protocol { get; set; }
        public int Port { get; set; }
        public NET_FW_SCOPE_ Scope { get; set; }
        public bool Enabled { get; set; }
    }
}
