/*
 * Hands out positive int ids for strong or weak GCHandles kept in a static dictionary, and
 * converts between those ids and GCHandledObjects handles. Create and CreateWeak take the next
 * unused id from a running counter. GetObject reads a handle's target, and Release frees the
 * handle and forgets its id.
 */
namespace WinRTBridge
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using BridgeInterface;

    public sealed class GCHandles : IGCHandles
    {
        internal static readonly Dictionary<int, GCHandle> _gcHandles = new Dictionary<int, GCHandle>();

        internal static int _gcHandleCount = 1;

        public int Create(object objWrapper)
        {
            GoToNextFreeHandle();
            _gcHandles[_gcHandleCount] = GCHandle.Alloc(objWrapper);
            _gcHandleCount++;
            return _gcHandleCount - 1;
        }

        public int CreateWeak(object objWrapper)
        {
            GoToNextFreeHandle();
            _gcHandles[_gcHandleCount] = GCHandle.Alloc(objWrapper, GCHandleType.Weak);
            _gcHandleCount++;
            return _gcHandleCount - 1;
        }

        /// <summary>
        /// Moves the counter past 0 and past any id in use: with the counter at 5 and ids 5 and 6
        /// taken it stops at 7, and Create then advances it to 8.
        /// </summary>
        internal void GoToNextFreeHandle()
        {
            var startGCHandle = _gcHandleCount;
            while ((_gcHandleCount == 0) || _gcHandles.ContainsKey(_gcHandleCount))
            {
                _gcHandleCount += 1;
                if (_gcHandleCount == startGCHandle)
                {
                    throw new Exception("Out of gc handles?!");
                }
            }
        }

        /// <summary>
        /// Errors such as an unknown id are swallowed, so releasing the same id twice has no
        /// further effect.
        /// </summary>
        public void Release(int handle)
        {
            try
            {
                _gcHandles[handle].Free();
                _gcHandles.Remove(handle);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns null for an unknown id, and for a weak handle once its target has been
        /// collected.
        /// </summary>
        public object GetObject(int handle)
        {
            try
            {
                GCHandle gcHandle;
                if (_gcHandles.TryGetValue(handle, out gcHandle))
                {
                    return gcHandle.Target;
                }
                return null;
            }
            catch (Exception) { }

            return null;
        }

        #region IGCHandles Members

        public int CreateGC(long objWrapper)
        {
            return Create(GCHandledObjects.GCHandleToObject(objWrapper));
        }

        public int CreateWeakGC(long objWrapper)
        {
            return CreateWeak(GCHandledObjects.GCHandleToObject(objWrapper));
        }

        /// <summary>
        /// Each call allocates a new GCHandledObjects handle, or returns -1 when GetObject yields
        /// null.
        /// </summary>
        public long GetObjectGC(int handle)
        {
            return GCHandledObjects.ObjectToGCHandle(GetObject(handle));
        }
        #endregion
    }
}
