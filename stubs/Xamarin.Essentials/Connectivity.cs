// Stand-in for Xamarin.Essentials (device part): Connectivity, the device's network state, which
// the device stand-in switches off and on with SetNetworkAccess.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Internet }

    public enum ConnectionProfile { Unknown, Ethernet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        // The device is wired: one Ethernet link while it has a network, none without.
        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            NetworkAccess == NetworkAccess.None ? new ConnectionProfile[0] : new[] { ConnectionProfile.Ethernet };

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public static void SetNetworkAccess(NetworkAccess access)
        {
            if (access == NetworkAccess)
                return;
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }
}
