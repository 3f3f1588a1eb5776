// Stand-in for the phone OS (Microsoft.Phone.Shell, Microsoft.Phone.Info): idle detection and device figures, read from this machine.
using System;
using System.IO;
using System.Linq;

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public sealed class PhoneApplicationService
    {
        static readonly PhoneApplicationService current = new PhoneApplicationService();

        public static PhoneApplicationService Current
        {
            get { return current; }
        }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }
    }
}

namespace Microsoft.Phone.Info
{
    static class MachineFile
    {
        /// <summary>
        /// The trimmed text of a system file, or null when this machine has no such file.
        /// </summary>
        internal static string Read(string path)
        {
            try
            {
                return File.ReadAllText(path).Trim();
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// The value of the first "key: value" line of a /proc file that starts with key.
        /// </summary>
        internal static string Field(string path, string key)
        {
            var text = Read(path);
            if (text == null)
            {
                return null;
            }
            var line = text.Split('\n').FirstOrDefault(l => l.StartsWith(key));
            return line == null ? null : line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }

    public static class DeviceStatus
    {
        /// <summary>
        /// The machine's physical memory from /proc/meminfo, else what the runtime sees as
        /// available.
        /// </summary>
        public static long DeviceTotalMemory
        {
            get
            {
                var kb = MachineFile.Field("/proc/meminfo", "MemTotal");
                if (kb != null)
                {
                    return long.Parse(kb.Split(' ')[0]) * 1024;
                }
                return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
            }
        }

        public static long ApplicationCurrentMemoryUsage
        {
            get { return Environment.WorkingSet; }
        }

        public static string DeviceName
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// The firmware's system vendor, else the processor's vendor, else empty.
        /// </summary>
        public static string DeviceManufacturer
        {
            get
            {
                return MachineFile.Read("/sys/class/dmi/id/sys_vendor")
                    ?? MachineFile.Field("/proc/cpuinfo", "vendor_id")
                    ?? string.Empty;
            }
        }
    }

    public static class DeviceExtendedProperties
    {
        /// <summary>
        /// DeviceUniqueId is the machine id (/etc/machine-id) as bytes. RawDpiX is a display's
        /// figure and is missing, as on a machine without a screen.
        /// </summary>
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            propertyValue = null;
            if (propertyName == "DeviceUniqueId")
            {
                var id = MachineFile.Read("/etc/machine-id");
                if (id != null)
                {
                    propertyValue = Convert.FromHexString(id);
                }
            }
            return propertyValue != null;
        }
    }
}
