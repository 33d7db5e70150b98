using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's loop: builds the scene, runs frames and reads typed commands from standard input or
/// from the file named on the command line.
/// Usage: dotnet run --project example [--data DIR] [commands-file]
/// </summary>
static class Program
{
	const int FramesAfterCommand = 3;

	static int Main(string[] args)
	{
		string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "save");
		string file = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
			else file = args[i];
		}

		TextReader input = file != null ? new StreamReader(file) : Console.In;
		Scene.Build(dataDir);
		Host.Wait(1f);		// let the menu come up

		string line;
		while (!Host.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			bool go = true;
			try { go = Run(line); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException) { Console.WriteLine("bad command: " + line); }
			if (!go) break;
			for (int i = 0; i < FramesAfterCommand && !Host.QuitRequested; i++) Host.Step();
		}
		if (Host.QuitRequested) Console.WriteLine("(quit)");
		return 0;
	}

	/// <summary>Runs one command; false for quit.</summary>
	static bool Run(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string arg = line.Substring(w[0].Length).Trim();
		switch (w[0].ToLowerInvariant())
		{
		case "key":
			KeyCode key;
			if (!Enum.TryParse(arg, true, out key)) { Console.WriteLine("unknown key: " + arg); break; }
			Host.PressKey(key);
			Host.Step();
			break;
		case "click":
			if (!Scene.Click(arg)) Console.WriteLine("no such button: " + arg);
			break;
		case "drag":
			List<IntVector2> cells = new List<IntVector2>();
			for (int i = 1; i < w.Length; i++)
			{
				string[] xy = w[i].Split(',');
				cells.Add(new IntVector2(int.Parse(xy[0]), int.Parse(xy[1])));
			}
			Scene.Drag(cells);
			break;
		case "wait":
			Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
			break;
		case "show":
			Console.Write(Scene.Show());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("commands: key <KeyCode> | click <Name> | drag c,r c,r ... | wait <seconds> | show | quit");
			break;
		}
		return true;
	}
}
