using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

// The host's part: starts one shipped part as its host program would and prints what its jobs computed.
//   dotnet run --project example -- <game|bridge|plugins> [key=value ...] [@file]
// An argument @file is replaced by the whitespace-separated inputs written in that file.
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: example <game|bridge|plugins> [key=value ...] [@file]");
			return 2;
		}
		var inputs = new List<string>();
		foreach (var a in args.Skip(1))
		{
			if (a.StartsWith("@"))
				inputs.AddRange(File.ReadAllText(a.Substring(1)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
			else
				inputs.Add(a);
		}
		var rest = inputs.ToArray();
		HostInputs.Set(rest);
		switch (args[0])
		{
		case "bridge":
			return BridgeHost.Run(rest);
		case "plugins":
			return PluginsHost.Run(rest);
		case "game":
			GameProgressHost.Run(rest);
			GameUnitsHost.Run(rest);
			GameStoreHost.Run(rest);
			GameStatesHost.Run(rest);
			return 0;
		default:
			Console.Error.WriteLine("unknown part: " + args[0]);
			return 2;
		}
	}
}

// The key=value inputs of a run, for the parts' hosts.
static class HostInputs
{
	static Dictionary<string, string> values = new Dictionary<string, string>();

	public static void Set(string[] args)
	{
		values = args.Where(a => a.Contains('=')).ToDictionary(a => a.Substring(0, a.IndexOf('=')), a => a.Substring(a.IndexOf('=') + 1));
	}

	public static bool Has(string key)
	{
		return values.ContainsKey(key);
	}

	public static string Get(string key, string fallback)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : fallback;
	}
}
