/*
 * Maps managed objects to 64-bit handles and keeps each object referenced while its handle's slot
 * is occupied. Slots sit in 2048-slot blocks held in a static list, and all access is serialized
 * by locking that list. Each block also keeps a pinned reference-count array whose address
 * GetPointerToReferences exposes. A handle encodes block and slot, and -1 means null. A slot is
 * released by FreeGCHandledObject when its count is exactly 1, or after two FreeHandles sweeps.
 */
namespace WinRTBridge
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;

    using BridgeInterface;

    public sealed class GCHandledObjects : IGCHandledObjects
    {
        static GCHandledObjects _instance;

        /// <summary>
        /// Each construction appends another empty block to the shared static list, so block 0
        /// exists once any instance has been created.
        /// </summary>
        public GCHandledObjects()
        {
            _instance = this;
            lock (_blocks)
            {
                _blocks.Add(new Block());
            }
        }

        #region Get and free handles to managed objects

        /// <summary>
        /// Returns the address of that block's pinned reference-count array as a 64-bit integer.
        /// </summary>
        public long GetPointerToReferences(int blockId)
        {
            lock (_blocks)
            {
                if (blockId >= _blocks.Count)
                    ExceptionHandling.HandleException(new Exception("Requested in correct block " + blockId + ", max blocks " + _blocks.Count));
                return  _blocks[blockId].PtrToReferences.ToInt64();
            }
        }

        /// <summary>
        /// A handle of -1 reads as false; any other handle must refer to a boxed bool, or the
        /// unboxing cast throws.
        /// </summary>
        public bool ConvertObjectToBool(long handleId)
        {
            if (handleId == -1)
                return false;
            return (bool)GCHandleToObject(handleId);
        }

        /// <summary>
        /// The block index goes above the low 11 bits and the slot goes into them: block 2, slot 5
        /// gives (2 &lt;&lt; 11) | 5 = 4101, and 4101 &gt;&gt; 11 = 2 and 4101 &amp; 2047 = 5
        /// decode it back.
        /// </summary>
        static long GenerateHandleId(int blockId, int objectHandleIdInBlock)
        {
            return ((long)blockId << Block.kMaxHandlesShift) | (long)objectHandleIdInBlock;
        }

        public static long ObjectToGCHandle(object o)
        {
            return ObjectToGCHandle(o, false);
        }

        /// <summary>
        /// A retained slot starts with a count of 2, so neither FreeGCHandledObject nor a sweep
        /// releases it while the count stays above 1.
        /// </summary>
        public static long ObjectToGCHandleRetain(object o)
        {
            return ObjectToGCHandle(o, true);
        }

        /// <summary>
        /// Takes a slot from the first block with free capacity, so earlier blocks fill first. Only
        /// when every block is full is a new block built; its handle uses the index the block will
        /// have once appended. Passing the same object twice yields two separate handles.
        /// </summary>
        static long ObjectToGCHandle(object o, bool retain)
        {
            if (o == null)
            {
                return -1;
            }
            lock (_blocks)
            {
                for (int i = 0; i < _blocks.Count; i++)
                {
                    if (_blocks[i].FreeHandleCount > 0)
                    {
                        // Each handle is only 11 bits. We generate a 64 bit handle that is a combination
                        // of block id in the upper bits and the object id in the block in the lower bits
                        return GenerateHandleId(i, _blocks[i].AllocateHandle(o, retain));
                    }
                }

                // No block found, create a new one, and try to allocate handle
                Block block = new Block();
                long handleId = GenerateHandleId(_blocks.Count, block.AllocateHandle(o, retain));
                _blocks.Add(block);
                return handleId;
            }
        }

        /// <summary>
        /// Releases the slot only when its count is exactly 1; retained slots and already freed
        /// slots are left unchanged.
        /// </summary>
        public static void FreeGCHandledObject(long handleId)
        {
            if (handleId == -1)
            {
                return;
            }
            int blockId = (int)(handleId >> Block.kMaxHandlesShift);
            int handleIdInBlock = (int)(handleId & Block.kHandleMask);
            lock (_blocks)
            {
                _blocks[blockId].FreeHandle(handleIdInBlock);
            }
        }

        /// <summary>
        /// Returns whatever the decoded slot holds, which is null once the slot has been freed.
        /// </summary>
        public static object GCHandleToObject(long handleId)
        {
            if (handleId == -1)
            {
                return null;
            }
            int blockId = (int)(handleId >> Block.kMaxHandlesShift);
            int handleIdInBlock = (int)(handleId & Block.kHandleMask);
            lock (_blocks)
            {
                return _blocks[blockId].Handles[handleIdInBlock];
            }
        }

        /// <summary>
        /// A ScriptingPinnedArray wrapper is replaced by its ArrayObject; any other object is
        /// returned as is.
        /// </summary>
        public static object GCHandleToPinnedArrayObject(long handleId)
        {
            if (handleId == -1)
            {
                return null;
            }
            object o = GCHandleToObject(handleId);
            ScriptingPinnedArray pinnedArray = o as ScriptingPinnedArray;
            if (pinnedArray != null)
            {
                o = pinnedArray.ArrayObject;
            }
            return o;
        }

        /// <summary>
        /// The handle refers to a new wrapper, not to the array itself; ArrayTools and
        /// GCHandleToPinnedArrayObject unwrap it.
        /// </summary>
        public static long ArrayToGCHandle(object o)
        {
            if (o == null)
            {
                return -1;
            }
            return ObjectToGCHandle(new ScriptingPinnedArray(o));
        }

        #endregion

        #region Block related

        static List<Block> _blocks = new List<Block>();

        /// <summary>
        /// Holds 2048 object slots, their reference counts, and per-slot counts of sweeps that saw
        /// a count of 1. The count array is pinned at construction and unpinned in the finalizer,
        /// so the address from PtrToReferences stays fixed while the block lives.
        /// </summary>
        internal class Block
        {
            public const int kMaxHandlesShift = 11;
            public const int kMaxHandlesPerBlock = 1 << kMaxHandlesShift;
            public const int kHandleMask = kMaxHandlesPerBlock - 1;
            public const int kObjectAllocateOnlyByGCHandledObjects = 1;
            GCHandle _handleToReferences;
            object[] _handles = new object[kMaxHandlesPerBlock];
            int[] _handlesReferenceCount = new int[kMaxHandlesPerBlock];
            int _freeHandlesCount;
            int _cachedNextFreeHandle;
            int[] _handlesPendingForDeletionFrameCount = new int[kMaxHandlesPerBlock];

            public Block()
            {
                _handleToReferences = GCHandle.Alloc(_handlesReferenceCount, GCHandleType.Pinned);
                _freeHandlesCount = kMaxHandlesPerBlock;
                _cachedNextFreeHandle = 0;
            }

            ~Block()
            {
                _handleToReferences.Free();
            }

            public IntPtr PtrToReferences
            {
                get
                {
                    return _handleToReferences.AddrOfPinnedObject();
                }
            }
            /// <summary>
            /// Returns -1 when the block is full. Otherwise it walks forward from the cursor,
            /// wrapping at 2048, to the first empty slot, and sets that slot's count to 1, or 2
            /// when retain is set. Example: with slots 0 to 2 taken and the cursor left at 2, it
            /// steps to 3.
            /// </summary>
            public int AllocateHandle(object o, bool retain)
            {
                lock (this)
                {
                    if (_freeHandlesCount == 0)
                    {
                        return -1;
                    }

                    // Find next free slot. There is always one free slot guaranteed.
                    for (int i = 0; i < kMaxHandlesPerBlock && _handles[_cachedNextFreeHandle] != null; i++)
                    {
                        _cachedNextFreeHandle = (_cachedNextFreeHandle + 1) % kMaxHandlesPerBlock;
                    }

                    int handleId = _cachedNextFreeHandle;
                    _handles[handleId] = o;

                    int referenceCount = 1 + (retain ? 1 : 0);
                    _handlesReferenceCount[handleId] = referenceCount;
                    _handlesPendingForDeletionFrameCount[handleId] = 0;
                    --_freeHandlesCount;
                    return handleId;
                }
            }

            /// <summary>
            /// CompareExchange with equal expected and new values acts as an atomic read; only an
            /// occupied slot with a count of exactly 1 is reset to 0 and emptied.
            /// </summary>
            public void FreeHandle(int handleId)
            {
                lock (this)
                {
                    int expectedReferenceCount = 1;
                    int newReferenceCount = 0;
                    if (Interlocked.CompareExchange(ref _handlesReferenceCount[handleId], expectedReferenceCount, expectedReferenceCount) == expectedReferenceCount && _handles[handleId] != null)
                    {
                        Interlocked.Exchange(ref _handlesReferenceCount[handleId], newReferenceCount);
                        _handles[handleId] = null;
                        ++_freeHandlesCount;
                    }
                }
            }

            /// <summary>
            /// A slot with a count of 1 gets its sweep counter raised and is freed once the counter
            /// passes 1; any other count resets the counter to 0. Example: the first sweep raises
            /// the counter to 1 and the second frees the slot, but a sweep in between that sees a
            /// count of 2 restarts the process. A fully free block is skipped without taking the
            /// lock.
            /// </summary>
            public void FreeHandles()
            {
                if (_freeHandlesCount == kMaxHandlesPerBlock)
                {
                    return;
                }

                const int expectedReferenceCount = 1;
                const int noHandles = 0;
                lock (this)
                {
                    for (int i = 0; i < kMaxHandlesPerBlock; i++)
                    {
                        if (Interlocked.CompareExchange(ref _handlesReferenceCount[i], expectedReferenceCount, expectedReferenceCount) == expectedReferenceCount)
                        {
                            _handlesPendingForDeletionFrameCount[i] = _handlesPendingForDeletionFrameCount[i] + 1;
                            if (_handles[i] != null && _handlesPendingForDeletionFrameCount[i] > 1)
                            {
                                Interlocked.Exchange(ref _handlesReferenceCount[i], noHandles);
                                _handles[i] = null;
                                ++_freeHandlesCount;
                            }
                        }
                        else
                        {
                            _handlesPendingForDeletionFrameCount[i] = noHandles;
                        }
                    }
                }
            }

            public int FreeHandleCount
            {
                get
                {
                    return _freeHandlesCount;
                }
            }

            public object[] Handles
            {
                get
                {
                    return _handles;
                }
            }

            public int[] HandlesReferenceCount { get { return _handlesReferenceCount; } }

            /// <summary>
            /// Checks that no count is negative, that slots counted 1 or more do not outnumber
            /// occupied slots, and that occupied slots equal 2048 minus the free count. Violations
            /// are reported, not thrown.
            /// </summary>
            public void Validate()
            {
                int count1 = 0;
                int count2 = 0;
                for (int i = 0; i < kMaxHandlesPerBlock; i++)
                {
                    if (_handles[i] != null)
                        count1++;
                    if (_handlesReferenceCount[i] < 0)
                        ExceptionHandling.HandleException(new Exception("Impossible"));
                    if (_handlesReferenceCount[i] >= 1)
                        count2++;
                }
                if (count2 > count1)
                    ExceptionHandling.HandleException(new Exception("Impossible"));
                if (count1 != (kMaxHandlesPerBlock - _freeHandlesCount))
                    ExceptionHandling.HandleException(new Exception("Impossible"));
            }
        }

        #endregion

        public int BlockCount
        {
            get
            {
                lock (_blocks)
                {
                    return _blocks.Count;
                }
            }
        }

        public void FreeHandles()
        {
            lock (_blocks)
            {
                foreach (var block in _blocks)
                {
                    block.FreeHandles();
                }
            }
        }

        /// <summary>
        /// Adds up 2048 minus each block's free count, which is the number of occupied slots across
        /// all blocks.
        /// </summary>
        public int AllocatedObjectCount
        {
            get
            {
                int allocated = 0;
                lock (_blocks)
                {
                    for (int i = 0; i < _blocks.Count; i++)
                    {
                        allocated += Block.kMaxHandlesPerBlock - _blocks[i].FreeHandleCount;
                    }
                }
                return allocated;
            }
        }

        public void ValidateBlocks()
        {
            lock (_blocks)
            {
                for (int i = 0; i < _blocks.Count; i++)
                {
                    _blocks[i].Validate();
                }
            }
        }

        /// <summary>
        /// The upper 32 bits carry the object's identity hash and the lower 32 bits the block and
        /// slot, so only the first 2097152 blocks can be checked.
        /// </summary>
        public void ValidateObject(long handleId, int blockId, int handleIdInBlock, int referenceCount, int ptrToReferences)
        {
            // Decodes block and slot from the low 32 bits and checks them against the given ids.
            // It then compares the stored count, the count-array address taken as a 32-bit value,
            // and the stored object's identity hash. Mismatches reach the caller only as
            // HandleException reports.
            try
            {
                int hash = (int)(handleId >> 32);
                long lowerLong = handleId & 0xFFFFFFFF;
                int blockIdFromHandle = (int)(lowerLong >> Block.kMaxHandlesShift);
                int handleIdInBlockFromHandle = (int)(lowerLong & Block.kHandleMask);

                if (blockIdFromHandle != blockId)
                    throw new Exception("ValidateObject: blockId");
                if (handleIdInBlockFromHandle != handleIdInBlock)
                    throw new Exception("ValidateObject: handleIdInBlock");
                Block block;
                lock (_blocks)
                {
                    block = _blocks[blockId];
                }

                int expectedReferenceCount = block.HandlesReferenceCount[handleIdInBlock];
                if (referenceCount != expectedReferenceCount)
                    throw new Exception("ValidateObject: referenceCount");
                if (ptrToReferences != block.PtrToReferences.ToInt32())
                    throw new Exception("ValidateObject: ptrToReferences");
                var expectedObject = block.Handles[handleIdInBlock];
                if (hash != RuntimeHelpers.GetHashCode(expectedObject))
                    throw new Exception("ValidateObject: Incorrect hashcode");
            }
            catch (Exception ex)
            {
                ExceptionHandling.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs one sweep, which frees only slots already marked by an earlier sweep. With
        /// checkForLeaks, any slot still occupied throws, which skips the reset and leaves the
        /// blocks as they were. Otherwise all blocks are dropped and replaced by one empty block.
        /// </summary>
        public void FreeAllBlocks(bool checkForLeaks)
        {
            {
                try
                {
                    FreeHandles();

                    if (checkForLeaks)
                    {
                        int allocatedObjects = AllocatedObjectCount;
                        if (allocatedObjects > 0)
                        {
                            throw new Exception("There were still " + allocatedObjects + " allocated objects.");
                        }
                    }

                    lock (_blocks)
                    {
                        _blocks.Clear();
                        _blocks.Add(new Block());
                    }
                }
                catch (Exception e)
                {
                    ExceptionHandling.HandleException(e);
                }
            }
        }
    }
}
