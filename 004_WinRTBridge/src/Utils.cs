/*
 * Collects miscellaneous helpers: assembly loading with error capture, GUIContent unpacking into
 * native callbacks, handle comparison, and pass-throughs to the garbage collector.
 */
using System;
using BridgeInterface;
using UnityEngine;

namespace WinRTBridge
{
    public sealed class Utils : IUtils
    {
        public int LoadAssemblies(string assemblies)
        {
            try
            {
                // Splitting on both CR and LF with empty entries removed handles any line ending.
                // For example, "A.dll\r\nB.dll\r\n" gives two names.
                var split = assemblies.Split(new[]{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
                return AssemblyProvider.LoadAssemblies(split).ToInt32();
            }
            catch (Exception ex)
            {
                // On failure, 0 is returned and the message is stored. Nothing clears
                // LoadAssembliesError on a later success, so it holds the most recent failure.
                LoadAssembliesError = "Failed to load assemblies:" + Environment.NewLine + ex;
                return 0;
            }
        }

        public string LoadAssembliesError { get; private set; }

        public void ScriptingGUIContentToTempNative(object content, ScriptingGUIContentToTempNativeDelegate callback)
        {
            var guiContent = (GUIContent)content;
            // A null text is sent as "(Null)", while a null tooltip is passed as it is.
            callback(guiContent.text == null ? "(Null)" : guiContent.text, guiContent.tooltip, guiContent.image);
        }

        public void ScriptingGUIContentToTempNativeGC(long content, ScriptingGUIContentToTempNativeDelegateGC callback)
        {
            var guiContent = (GUIContent)GCHandledObjects.GCHandleToObject(content);
            // The image is passed as a new handle rather than as the object itself.
            callback(guiContent.text == null ? "(Null)" : guiContent.text, guiContent.tooltip, GCHandledObjects.ObjectToGCHandle(guiContent.image));
        }

        public bool CompareObjects(long a, long b)
        {
            // Both operands are typed as object, so == compares references, and two null handles
            // compare equal.
            return GCHandledObjects.GCHandleToObject(a) == GCHandledObjects.GCHandleToObject(b);
        }

        public int GCMaxGeneration()
        {
            return GC.MaxGeneration;
        }

        public void GCCollect(int maxGeneration)
        {
            GC.Collect(maxGeneration);
        }
    }
}
