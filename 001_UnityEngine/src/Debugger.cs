using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The on-screen debug log: lines kept since the last Clear, each also sent to Debug.Log.
/// </summary>
public static class Debugger
{
	public static List<string> lines = new List<string>();
	
	
	public static void Log(object msg)
	{
		lines.Add("" + msg);
		Debug.Log(msg);
	}
	
	public static void Clear()
	{
		lines.Clear();
	}
}
