// Stand-in for the Unity engine (UnityEngine): the native-side fields of the game-facing engine types, which the bridge reads and writes.
using System;

namespace UnityEngine
{
    public partial class Object
    {
        internal int m_CachedPtr;
    }

    public sealed partial class Coroutine
    {
        internal IntPtr m_Ptr;
    }
}
