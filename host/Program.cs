using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part and no more. It makes the first scene, runs frames at a fixed
/// 1/60 s, reads the buttons held for each frame from standard input (one line a frame, names or
/// "Axis=value" separated by spaces or commas, blank for none), and prints what the game logs and every
/// scene it asks to load. It ends on Application.Quit, on a scene it does not make, or a few seconds after
/// the input ends.
/// </summary>
public static class Program
{
	/// <summary>Frames run with nothing pressed after the input ends.</summary>
	public const int FramesAfterInput = 600;

	public static int Main(string[] args)
	{
		return Run(Console.In, Console.Out);
	}

	/// <summary>What the active texts show, one line each, the selected (yellow) ones marked with "&gt;".</summary>
	public static string Screen()
	{
		List<string> lines = new List<string>();
		foreach (UnityEngine.Object item in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			TextMesh mesh = (TextMesh)item;
			if (mesh.text.Length > 0) lines.Add((mesh.color == Color.yellow ? "> " : "  ") + mesh.text);
		}
		return lines.Count == 0 ? "" : "--\n" + string.Join("\n", lines);
	}

	public static int Run(TextReader input, TextWriter output)
	{
		Engine.Reset(Environment.TickCount);
		string requested = null;
		Engine.Logged += (message, type) => output.WriteLine(type == LogType.Log ? message : type + ": " + message);
		Engine.LevelRequested += name => requested = name;
		Scenes.Build("IntroScreen");
		int idle = 0;
		string shown = "";
		while (!Engine.QuitRequested && idle < FramesAfterInput)
		{
			string line = input.ReadLine();
			if (line == null) idle++;
			Engine.Press((line ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
			Engine.Step();
			string screen = Screen();
			if (screen != shown && (shown = screen).Length > 0) output.WriteLine(screen);
			if (requested != null)
			{
				string scene = requested;
				requested = null;
				output.WriteLine("scene: " + scene);
				if (!Scenes.Build(scene))
				{
					output.WriteLine("the host does not make the scene " + scene + "; it ends here");
					return 0;
				}
			}
		}
		if (Engine.QuitRequested) output.WriteLine("quit");
		return 0;
	}
}
