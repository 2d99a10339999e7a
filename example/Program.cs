using System;
using System.IO;
using Game;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Plays the Unity host's part: sets the data folder, creates the first scene's root object with
/// GameStartModule, runs frames, enters the scene named on the command line and runs frames again.
/// Usage: Example [SceneID] [--data DIR]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string sceneName = null;
		string dataFolder = Path.Combine(Path.GetTempPath(), "dance-school-data");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
			{
				dataFolder = args[++i];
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
			TallenorMainController.EnterScene(sceneID);
			EngineHost.RunSeconds(3f);
		}
		EngineHost.Stop();
		return 0;
	}
}
