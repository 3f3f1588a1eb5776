using UnityEngine;
using System.Text;

/// <summary>
/// Small helpers for texts and game objects.
/// </summary>
public static class Func
{
	/// <summary>
	/// Wraps each line at spaces so no line is longer than maxChars; a longer word keeps a line of
	/// its own.
	/// </summary>
	public static string BreakText(string text, int maxChars) {
		StringBuilder sb = new StringBuilder();
		foreach(string line in text.Split('\n')) {
			if(sb.Length > 0) {
				sb.Append('\n');
			}
			int lineLength = 0;
			foreach(string word in line.Split(' ')) {
				if(lineLength > 0 && lineLength + 1 + word.Length > maxChars) {
					sb.Append('\n');
					lineLength = 0;
				}
				else if(lineLength > 0) {
					sb.Append(' ');
					lineLength++;
				}
				sb.Append(word);
				lineLength += word.Length;
			}
		}
		return sb.ToString();
	}
	
	public static void SetLayerRecursively(GameObject go, int layer) {
		go.layer = layer;
		foreach(Transform child in go.transform) {
			SetLayerRecursively(child.gameObject, layer);
		}
	}
	
	/// <summary>
	/// Characters outside ASCII become '?'.
	/// </summary>
	public static string UnicodeToAscii(string text) {
		return Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(text));
	}
}
