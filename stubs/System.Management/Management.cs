// Stand-in for Windows' System.Management (WMI), for running off Windows, where Mono's
// ManagementClass.GetInstances() throws NotImplementedException. It holds only what
// SystemInfo.SetSystemInfo calls, and answers the two classes it asks for from this machine:
// Win32_NetworkAdapterConfiguration from its network interfaces, Win32_Processor's
// ProcessorId from its machine identity.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            var list = new List<ManagementObject>();
            switch (className)
            {
                case "Win32_NetworkAdapterConfiguration":
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // Only IPv4 addresses are listed, whereas WMI's IPAddress also holds IPv6
                        // ones.
                        string[] ips = adapter.GetIPProperties().UnicastAddresses
                            .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                            .Select(a => a.Address.ToString()).ToArray();
                        var mo = new ManagementObject();
                        mo.Properties.Set("IPEnabled", adapter.OperationalStatus == OperationalStatus.Up
                            && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && ips.Length > 0);
                        mo.Properties.Set("IpAddress", ips);
                        byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
                        mo.Properties.Set("MacAddress", string.Join(":", mac.Select(b => b.ToString("X2"))));
                        list.Add(mo);
                    }
                    break;
                case "Win32_Processor":
                    foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                    {
                        if (File.Exists(file))
                        {
                            var mo = new ManagementObject();
                            // ProcessorId here is the upper-cased machine-id, not a CPU identifier
                            // as in WMI; with neither file present no instance is returned.
                            mo.Properties.Set("ProcessorId", File.ReadAllText(file).Trim().ToUpperInvariant());
                            list.Add(mo);
                            break;
                        }
                    }
                    break;
                default:
                    // Classes other than these two throw NotSupportedException here, where WMI
                    // would enumerate them.
                    throw new NotSupportedException(className);
            }
            return new ManagementObjectCollection(list);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly PropertyDataCollection properties = new PropertyDataCollection();

        public object this[string propertyName]
        {
            get { return properties[propertyName].Value; }
        }

        public PropertyDataCollection Properties
        {
            get { return properties; }
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> items = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public PropertyData this[string propertyName]
        {
            get { return items[propertyName]; }
        }

        internal void Set(string name, object value)
        {
            items[name] = new PropertyData(value);
        }
    }

    public class PropertyData
    {
        private readonly object value;

        internal PropertyData(object value)
        {
            this.value = value;
        }

        public object Value
        {
            get { return value; }
        }
    }
}
