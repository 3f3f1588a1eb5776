// Build tool of the engine stand-in (UnityEngine): renames UnityEngine.Internal._Metadata and _MethodUtility to $Metadata and $MethodUtility, names C# cannot spell, in the built assembly.
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;

static class Program
{
    static int Main(string[] args)
    {
        var path = args[0];
        bool symbols = File.Exists(Path.ChangeExtension(path, ".pdb"));
        using (var module = ModuleDefinition.ReadModule(path, new ReaderParameters { ReadWrite = true, ReadSymbols = symbols }))
        {
            var types = module.Types.Where(t => t.Namespace == "UnityEngine.Internal" && (t.Name == "_Metadata" || t.Name == "_MethodUtility")).ToList();
            // Already renamed: an incremental build that did not compile again.
            if (types.Count == 0)
            {
                return 0;
            }
            foreach (var type in types)
            {
                type.Name = "$" + type.Name.Substring(1);
            }
            module.Write(new WriterParameters { WriteSymbols = symbols });
        }
        return 0;
    }
}
