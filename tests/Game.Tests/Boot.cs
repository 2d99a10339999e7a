using System;
using System.IO;
using Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Boots the game the way example/ does, in a fresh data folder.</summary>
	public static class Boot
	{
		public static string NewDataFolder()
		{
			return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		}

		public static GameStartModule Start(string dataFolder = null)
		{
			EngineHost.Start(dataFolder ?? NewDataFolder());
			GameObject root = new GameObject("GameStartModule");
			root.AddComponent<GameABTestControl>();
			GameStartModule start = root.AddComponent<GameStartModule>();
			EngineHost.RunFrames(5);
			return start;
		}
	}
}
