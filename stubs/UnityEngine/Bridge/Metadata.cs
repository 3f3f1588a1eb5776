// Stand-in for the Unity engine (UnityEngine.Internal.$Metadata, renamed after the build): the script metadata the native side reads once the script assemblies are loaded.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine.Internal
{
    /// <summary>
    /// Load lists the type registries of the assemblies loaded that reference the engine (every
    /// static UnityEngine.Internal class with a public static IntPtr GetUnityType(int)) in a native table:
    /// an int count, 4 bytes of padding, then each registry's RuntimeMethodHandle value as 8
    /// bytes, the form $MethodUtility.GetUnityType takes. The native side reads addresses as
    /// 32-bit ints, so the table lies below 2 GiB.
    /// </summary>
    internal static class _Metadata
    {
        static IntPtr table;
        static int tableSize;

        public static IntPtr Load()
        {
            var registries = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine"))
                .SelectMany(a => a.GetTypes())
                .Where(t => t.Namespace == "UnityEngine.Internal" && t.IsAbstract && t.IsSealed)
                .Select(t => t.GetMethod("GetUnityType", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int) }, null))
                .Where(m => m != null && m.ReturnType == typeof(IntPtr))
                .ToList();
            if (table != IntPtr.Zero)
            {
                LowMemory.Free(table, tableSize);
            }
            tableSize = 8 + 8 * registries.Count;
            table = LowMemory.Alloc(tableSize);
            Marshal.WriteInt32(table, registries.Count);
            for (int i = 0; i < registries.Count; i++)
            {
                Marshal.WriteInt64(table, 8 + 8 * i, registries[i].MethodHandle.Value.ToInt64());
            }
            return table;
        }
    }

    /// <summary>
    /// Memory below 2 GiB from the system (mmap, asking for addresses from 1 GiB up), for what the
    /// native side must reach through a 32-bit address.
    /// </summary>
    internal static class LowMemory
    {
        [DllImport("libc", SetLastError = true)]
        static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        [DllImport("libc")]
        static extern int munmap(IntPtr addr, UIntPtr length);

        const int PROT_READ_WRITE = 3;
        const int MAP_PRIVATE_ANONYMOUS = 0x22;

        internal static IntPtr Alloc(int size)
        {
            for (long hint = 0x40000000; hint < 0x80000000; hint += 0x1000000)
            {
                var p = mmap(new IntPtr(hint), (UIntPtr)size, PROT_READ_WRITE, MAP_PRIVATE_ANONYMOUS, -1, IntPtr.Zero);
                if (p.ToInt64() == -1)
                {
                    throw new OutOfMemoryException("mmap failed: errno " + Marshal.GetLastPInvokeError());
                }
                if (p.ToInt64() + size <= int.MaxValue)
                {
                    return p;
                }
                munmap(p, (UIntPtr)size);
            }
            throw new OutOfMemoryException("No free memory below 2 GiB");
        }

        internal static void Free(IntPtr p, int size)
        {
            munmap(p, (UIntPtr)size);
        }
    }
}
