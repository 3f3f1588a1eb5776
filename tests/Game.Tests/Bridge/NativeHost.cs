using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Game.Tests
{
    /// <summary>
    /// The phone player's part in the bridge tests. The bridge passes native addresses as 32-bit
    /// ints, so the host's memory comes from below 2 GiB, and a callback handed one of the
    /// bridge's stack or pinned buffers rebuilds its address as the example does
    /// (BridgeHost.NativeAddress).
    /// </summary>
    static unsafe class NativeHost
    {
        [DllImport("libc")]
        static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        [DllImport("libc")]
        static extern int munmap(IntPtr addr, UIntPtr length);

        /// <summary>
        /// Zeroed memory whose address fits in an int.
        /// </summary>
        public static int Alloc(int size)
        {
            for (long hint = 0x50000000; hint < 0x80000000; hint += 0x1000000)
            {
                var p = mmap(new IntPtr(hint), (UIntPtr)size, 3, 0x22, -1, IntPtr.Zero);
                if (p.ToInt64() != -1 && p.ToInt64() + size <= int.MaxValue)
                    return (int)p;
                munmap(p, (UIntPtr)size);
            }
            throw new OutOfMemoryException("no memory below 2 GiB");
        }

        /// <summary>
        /// Waits until the dispatcher (the UI one unless given) has run everything queued so far.
        /// </summary>
        public static void Drain(Dispatcher dispatcher = null)
        {
            using (var done = new ManualResetEventSlim())
            {
                (dispatcher ?? Deployment.Current.Dispatcher).BeginInvoke(done.Set);
                if (!done.Wait(5000))
                    throw new TimeoutException("dispatcher did not drain");
            }
        }

        public static string ReadString(int address)
        {
            return Marshal.PtrToStringUTF8(new IntPtr(address));
        }
    }
}
