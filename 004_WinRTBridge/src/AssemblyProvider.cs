/*
 * Builds the ordered list of assemblies and starts the engine's metadata. LoadAssemblies must run
 * before the other members: it loads the core library, UnityEngine and each eligible app .dll by
 * simple name, registers the engine's lookup callbacks, sorts the list and then calls the metadata
 * loader, returning its pointer. LoadedAssemblies and UnityEngineAssembly only read the state it
 * leaves behind. GetUnityType writes a type's file, namespace and name into caller buffers as
 * null-terminated UTF-8.
 */
namespace WinRTBridge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;

    public static class AssemblyProvider
    {
        static List<Assembly> _assemblies;
        static Assembly _unityEngineAssembly;

        internal static List<Assembly> LoadedAssemblies
        {
            get
            {
                // This list is populated by LoadAssemblies
                if (_assemblies.Count == 0)
                    throw new Exception("No assemblies loaded?!");
                return _assemblies;
            }
        }

        internal static Assembly UnityEngineAssembly
        {
            get
            {
                return _unityEngineAssembly;
            }
        }

        internal static IntPtr LoadAssemblies(string[] assemblyPaths)
        {
            var loadedAssemblies = new List<Assembly>();
            loadedAssemblies.Add(typeof(object).Assembly);
            _unityEngineAssembly = Assembly.Load(new AssemblyName("UnityEngine"));

            // Hooks the engine's handle-to-object lookup to GetObject on the instance that
            // WinRTBridge.GetGCHandles() returns, and its method lookup to
            // InternalUtils.GetMethod, before any app assembly is loaded.
            UnityEngineInternal.ScriptingUtils.SetupGCHandleToObjectCallback(new UnityEngineInternal.ScriptingUtils.GCHandleToObjectDelegate(WinRTBridge.GetGCHandles().GetObject));
            UnityEngineInternal.ScriptingUtils._getMethodDelegate = InternalUtils.GetMethod;
            loadedAssemblies.Add(_unityEngineAssembly);
            // Must convert string[] to List<string> because iterating string[]
            // will cause internal system exception when running on device.
            var appAssemblies = new List<string>(assemblyPaths);
            foreach (var assemblyDll in appAssemblies)
            {
                // Keeps only paths whose first ".dll" is at the very end: "Game.dll" (length 8,
                // index 4) passes, while "Game.DLL" (index -1) and "a.dll.dll" (index 1, length 9)
                // are skipped.
                if (assemblyDll.IndexOf(".dll") != (assemblyDll.Length - 4))
                    continue;
                // These names are excluded by exact match; UnityEngine was already added above, so
                // it is not loaded a second time.
                if (assemblyDll == "UnityEngine.dll" || assemblyDll == "UnityPlayer.dll" || assemblyDll == "BridgeInterface.dll" || assemblyDll == "d3dcompiler_45.dll" || assemblyDll == "StubCppComponent.dll")
                    continue;

                var assemblyName = Path.GetFileNameWithoutExtension(assemblyDll);
                // Load failures are swallowed, so an assembly that cannot be loaded is simply
                // absent from the list.
                try
                {
                    var assembly = Assembly.Load(new AssemblyName(assemblyName));
                    loadedAssemblies.Add(assembly);
                }
                catch
                {
                }
            }

            loadedAssemblies.Sort(new AssemblySorter());
            _assemblies = loadedAssemblies;

            return LoadUnityMetadata();
        }

        /// <summary>
        /// Finds the public static Load declared on the metadata type in UnityEngine and invokes it
        /// with no arguments; the boxed result is unboxed to the IntPtr that LoadAssemblies
        /// returns.
        /// </summary>
        static IntPtr LoadUnityMetadata()
        {
            // Load metadata
            var metadataType = _unityEngineAssembly.GetType("UnityEngine.Internal.$Metadata");
            var loadMetadata = metadataType.GetMethod("Load",
                 BindingFlags.Static |
                 BindingFlags.DeclaredOnly |
                 BindingFlags.Public);
            return (IntPtr)loadMetadata.Invoke(null, null);
        }

        /// <summary>
        /// Joins a nested type to its declaring type with '+'. A constructed generic type gets its
        /// arguments in brackets, each with its namespace, separated by commas:
        /// Dictionary&lt;string, int&gt; gives "Dictionary`2[System.String,System.Int32]", while
        /// the open Dictionary&lt;,&gt; stops at "Dictionary`2".
        /// </summary>
        static string GetTypeName(Type type)
        {
            string name = type.Name;

            if (type.IsNested)
                name = GetTypeName(type.DeclaringType) + '+' + name;
            if (!type.IsGenericType || type.IsGenericTypeDefinition)
                return name;
            name += '[';
            foreach (var argument in type.GenericTypeArguments)
            {
                if (name[name.Length - 1] != '[')
                    name += ',';
                string subName = argument.Namespace;
                if (!string.IsNullOrEmpty(argument.Namespace))
                    subName = subName + '.';
                subName += GetTypeName(argument);
                name += subName;
            }
            return name + ']';
        }

        /// <summary>
        /// Writes the module file name with its extension changed to .dll (Foo.winmd becomes
        /// Foo.dll), then the namespace, then the GetTypeName result. It returns false at the first
        /// string that does not fit, and buffers written before that keep their contents.
        /// </summary>
        internal static bool GetUnityType(Type type, IntPtr assemblyName, IntPtr namespaze, IntPtr name)
        {
            string fileName = type.Module.Name;

            if (!CopyString(Path.ChangeExtension(fileName, ".dll"), assemblyName))
            {
                return false;
            }
            if (!CopyString(type.Namespace, namespaze))
            {
                return false;
            }


            string typeName = GetTypeName(type);
            if (!CopyString(typeName, name))
                return false;
            return true;
        }

        /// <summary>
        /// Writes UTF-8 bytes plus a zero terminator, so target needs room for 256 bytes. A string
        /// longer than 255 bytes writes nothing and returns false; null or empty writes only the
        /// zero byte.
        /// </summary>
        static bool CopyString(String source, IntPtr target)
        {
            if (string.IsNullOrEmpty(source))
            {
                Marshal.WriteByte(target, 0);
                return true;
            }
            byte[] sa = Encoding.UTF8.GetBytes(source);
            if (sa.Length > 255)
            {
                return false;
            }
            Marshal.Copy(sa, 0, target, sa.Length);
            Marshal.WriteByte(target + sa.Length, 0);
            return true;
        }

        /// <summary>
        /// Sorts by descending priority, matching ManifestModule names case-insensitively.
        /// UnityEngine is 1000, the Assembly-* script assemblies 499 to 497, their firstpass
        /// versions 399 to 397, and everything else 0. Compare(UnityEngine, other) = 0 - 1000 =
        /// -1000, so UnityEngine goes first. List.Sort is not stable, so assemblies with equal
        /// priority keep no set order.
        /// </summary>
        internal class AssemblySorter : IComparer<Assembly>
        {
            int GetPriority(Assembly a)
            {
                string assemblyName = a.ManifestModule.Name;
                // UnityEngine.dll will always be first
                if (string.Compare(assemblyName, "UnityEngine.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    return 1000;
                if (string.Compare(assemblyName, "Assembly-CSharp.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    return 499;
                if (string.Compare(assemblyName, "Assembly-UnityScript.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    return 498;
                if (string.Compare(assemblyName, "Assembly-Boo.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    return 497;
                if (string.Compare(assemblyName, "Assembly-CSharp-firstpass.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    return 399;
                if (string.Compare(assemblyName, "Assembly-UnityScript-firstpass.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    return 398;
                if (string.Compare(assemblyName, "Assembly-Boo-firstpass.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    return 397;
                return 0;
            }

            public int Compare(Assembly a, Assembly b)
            {
                return GetPriority(b) - GetPriority(a);
            }
        }
    }
}
