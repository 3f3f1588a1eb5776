using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The host's part: starts one shipped part as its host program would and prints what it computed.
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
		// The player ends the program when the game quits.
		Application.quitting += () =>
		{
			Console.WriteLine("the game quit: the run ends");
			TempPrefs.End();
			Environment.Exit(1);
		};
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
			HostInputs.Unknown("part", args[0]);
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

	public delegate bool Parse<T>(string text, out T value);

	// The input's comma-separated values; one that doesn't parse is reported and left out.
	public static T[] List<T>(string key, string fallback, string what, Parse<T> parse, string separators = ",")
	{
		var list = new List<T>();
		foreach (string text in Get(key, fallback).Split(separators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
		{
			if (parse(text, out T value)) list.Add(value);
			else Unknown(what, text);
		}
		return list.ToArray();
	}

	// A number input; one that doesn't parse is reported and the default taken.
	public static double Number(string key, double fallback)
	{
		return List<double>(key, "", key + " value", (string text, out double value) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)).FirstOrDefault(fallback);
	}

	// A mistaken input, in one line.
	public static void Unknown(string what, string text)
	{
		Console.Error.WriteLine("unknown " + what + ": " + text);
	}
}

// A part's or test's own PlayerPrefs file in the temp folder, started as a copy of the file named
// (if there is one); End deletes it when the part or test ends.
public static class TempPrefs
{
	static string file;

	public static void Start(string prefix, string copyOf = null)
	{
		End();
		file = Path.Combine(Path.GetTempPath(), prefix + Path.GetRandomFileName());
		if (copyOf != null && File.Exists(copyOf)) File.Copy(copyOf, file);
		PlayerPrefs.FilePath = file;
	}

	public static void End()
	{
		if (file != null) File.Delete(file);
		file = null;
	}
}
