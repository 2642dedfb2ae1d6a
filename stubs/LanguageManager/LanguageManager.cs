// Replacement for the LanguageManager localisation library: the Language enum and LanguageManager.
using System;
using System.Collections.Generic;
using System.IO;

public enum Language
{
	English,
	Russian
}

public static class LanguageManager
{
	static Dictionary<string, string> texts = new Dictionary<string, string>();

	public static void LoadLanguageFile(Language language)
	{
		texts.Clear();
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", language + ".txt");
		foreach (string line in File.ReadAllLines(path))
		{
			int i = line.IndexOf(" = ");
			if (i < 0)
				continue;
			texts[line.Substring(0, i)] = line.Substring(i + 3);
		}
	}

	public static string GetText(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
