using System.Collections.Generic;
using System.Xml;

using UnityEngine;

/// <summary>
/// The game's texts in the current language: "en" or "pl". Texts are keyed by their English
/// wording; the Polish ones come from the Texts file.
/// </summary>
public class TextManager : MonoBehaviour
{
	public static string language = "en";
	
	protected static Dictionary<string, string> polish;
	
	
	// An English key, or one with no Polish text, comes back as it is.
	public static string Get(string key)
	{
		if(language == "en")
		{
			return key;
		}
		
		if(polish == null)
		{
			polish = new Dictionary<string, string>();
			foreach(XmlElement text in XmlNetLoader.GetXml("Texts").GetElementsByTagName("text"))
			{
				polish[text.GetAttribute("en")] = text.GetAttribute("pl");
			}
		}
		
		string val;
		return polish.TryGetValue(key, out val) ? val : key;
	}
	
	protected internal TextManager(System.UIntPtr dummy) : base(dummy) {}
}
