// The start: builds the game's scenes and plays them from commands typed one a line (see README).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		// Log lines print as soon as they are added, so they can appear before the answer of the
		// command that was running.
		Engine.LogAdded += line => Console.WriteLine("log: " + line);
		Scenes.Register();
		Engine.Reset();
		Engine.LoadLevel("Menu");
		Console.WriteLine("Loaded Menu. Commands: frames N, key K, hold K, release K, axis NAME VALUE, tap NAME, press NAME, drag NAME DX DY, lift NAME, click NAME, set NAME VALUE, aim NAME, dump NAME, screen, platform Android");
		int urls = 0;
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			string answer = Commands.Run(line);
			if (answer.Length > 0) Console.WriteLine(answer);
			// urls counts the opened URLs already printed, so each URL prints once, after the
			// answer of the command during which it was opened.
			for (; urls < Engine.openedUrls.Count; urls++) Console.WriteLine("opened: " + Engine.openedUrls[urls]);
		}
		Engine.Quit();
		if (Engine.quitRequested) Console.WriteLine("quit");
		return 0;
	}
}
