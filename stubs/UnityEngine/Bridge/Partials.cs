// Stand-in for the Unity engine (UnityEngine): the native-side fields of the game-facing engine types, which the bridge reads and writes.
using System;

namespace UnityEngine
{
    public partial class Object
    {
        internal int m_CachedPtr;

        /// <summary>
        /// The native side's id is the object's instance id.
        /// </summary>
        internal int m_InstanceID
        {
            get { return instanceId; }
            set { instanceId = value; }
        }
    }

    public sealed partial class Coroutine
    {
        internal IntPtr m_Ptr;
    }

    public sealed partial class WaitForSeconds
    {
        internal float m_Seconds
        {
            get { return seconds; }
        }
    }
}
