using System;
using System.Collections.Generic;
using System.IO;
using Game;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Plays the Unity host's part: sets the data folder, creates the first scene's root object with
/// GameStartModule (whose start enters the game's first scene), runs frames, enters the scene named on
/// the command line (unless the game is already there) and runs frames again.
/// Usage: Example [SceneID] [--data DIR] [--press BUTTONKEY]... [--seconds S]
/// (each --press taps that button of the scene, then runs S seconds, 3 by default)
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string sceneName = null;
		string dataFolder = Path.Combine(Path.GetTempPath(), "dance-school-data");
		List<string> presses = new List<string>();
		float seconds = 3f;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
			{
				dataFolder = args[++i];
			}
			else if (args[i] == "--press" && i + 1 < args.Length)
			{
				presses.Add(args[++i]);
			}
			else if (args[i] == "--seconds" && i + 1 < args.Length)
			{
				seconds = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				sceneName = args[i];
			}
		}

		EngineHost.Start(dataFolder);
		SceneScripts.PlaceOnLoad();
		GameObject root = new GameObject("GameStartModule");
		root.AddComponent<GameABTestControl>();
		root.AddComponent<GameStartModule>();
		EngineHost.RunSeconds(1f);

		if (sceneName != null)
		{
			TallenorSceneID sceneID = (TallenorSceneID)Enum.Parse(typeof(TallenorSceneID), sceneName, true);
			if (TallenorRoot.GetInstance<GameGlobalData>().CurSceneID != sceneID)
			{
				TallenorMainController.EnterScene(sceneID);
			}
			EngineHost.RunSeconds(presses.Count > 0 ? 3f : seconds);
			foreach (string buttonKey in presses)
			{
				SceneScripts.Press(buttonKey);
				EngineHost.RunSeconds(seconds);
			}
		}
		EngineHost.Stop();
		return 0;
	}
}
