// Stands in for the native share-sheet plugin: prints and records what was shared.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	// Records "text <title>: <text> <url>" or "screenshot: <text>".
	public static List<string> Shared = new List<string>();

	public void ShareNativeText(string text, string title, string url)
	{
		string line = "text " + title + ": " + text;
		if (!string.IsNullOrEmpty(url)) line += " " + url;
		Record(line);
	}

	public void ShareScreenshotWithText(string text, Texture2D texture)
	{
		Record((texture != null ? "screenshot: " : "no screenshot: ") + text);
	}

	static void Record(string line)
	{
		Shared.Add(line);
		Console.WriteLine("share: " + line);
	}

	public static void Reset()
	{
		Shared.Clear();
	}
}
