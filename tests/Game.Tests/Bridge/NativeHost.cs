using System;
using System.Runtime.InteropServices;

namespace Game.Tests
{
    /// <summary>
    /// The phone player's part in the bridge tests, as the example does it: memory below 2 GiB
    /// (BridgeHost.LowAlloc), since the bridge passes native addresses as 32-bit ints; callbacks
    /// rebuild the bridge's buffer addresses (BridgeHost.NativeAddress); dispatchers drained
    /// (PluginsHost.Drain).
    /// </summary>
    static class NativeHost
    {
        public static string ReadString(int address)
        {
            return Marshal.PtrToStringUTF8(new IntPtr(address));
        }
    }
}
