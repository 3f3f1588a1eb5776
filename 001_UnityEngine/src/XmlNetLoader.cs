using System.Collections.Generic;
using System.Xml;

using UnityEngine;

/// <summary>
/// Serves the game's data files (Levels, UnitTypes, Items, Texts) by name. There is no server: a
/// file is read once from Resources and kept.
/// </summary>
public class XmlNetLoader : MonoBehaviour
{
	protected static Dictionary<string, string> files = new Dictionary<string, string>();
	
	
	public static bool IsLoaded(string name)
	{
		return GetFile(name) != null;
	}
	
	
	// Null when the file is missing; a missing file is looked up again on the next call.
	public static string GetFile(string name)
	{
		if(!files.ContainsKey(name))
		{
			TextAsset text = (TextAsset)Resources.Load(name, typeof(TextAsset));
			if(text == null)
			{
				return null;
			}
			files[name] = text.text;
		}
		
		return files[name];
	}
	
	
	// The named file as an XML document, with no outside references resolved.
	public static XmlDocument GetXml(string name)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(GetFile(name));
		return doc;
	}
	
	protected internal XmlNetLoader(System.UIntPtr dummy) : base(dummy) {}
}
