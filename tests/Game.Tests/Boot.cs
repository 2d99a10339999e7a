using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Boots the game the way example/ does, in a fresh data folder, and plays the parts that a
	/// player and the scene files play.</summary>
	public static class Boot
	{
		private const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static string NewDataFolder()
		{
			return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		}

		/// <summary>Starts the game; returns its save record.</summary>
		public static GameRecordStateModel Start(string dataFolder = null)
		{
			EngineHost.Start(dataFolder ?? NewDataFolder());
			GameObject root = new GameObject("GameStartModule");
			root.AddComponent<GameABTestControl>();
			root.AddComponent<GameStartModule>();
			EngineHost.RunFrames(5);
			return TallenorRoot.GetInstance<GameRecordStateModel>();
		}

		/// <summary>Starts as a player past the first-time flow.</summary>
		public static GameRecordStateModel StartPastFlow()
		{
			GameRecordStateModel record = Start();
			record.FlowStep = 7;
			return record;
		}

		/// <summary>Enters the scene; place puts the scene file's scripts in when the engine loads it. Returns
		/// the names of the scenes loaded after it.</summary>
		public static List<string> Enter(TallenorSceneID sceneID, Action<Scene> place)
		{
			List<string> loaded = new List<string>();
			bool placed = false;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (placed)
				{
					loaded.Add(scene.name);
					return;
				}
				placed = true;
				place(scene);
			};
			TallenorMainController.EnterScene(sceneID);
			return loaded;
		}

		/// <summary>A player's tap: the engine's event system presses, releases and clicks what the component
		/// handles, and logs what a handler throws.</summary>
		public static void Tap(Component button)
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			try
			{
				IPointerDownHandler down = button as IPointerDownHandler;
				if (down != null)
				{
					down.OnPointerDown(data);
				}
				IPointerUpHandler up = button as IPointerUpHandler;
				if (up != null)
				{
					up.OnPointerUp(data);
				}
				((IPointerClickHandler)button).OnPointerClick(data);
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + " in " + button.name + " click: " + e.Message);
			}
		}

		/// <summary>Taps the button with that key: the one on screen, else the scene's one of that name.</summary>
		public static void Press(string buttonKey)
		{
			TallenorUINormalButton button = Array.Find(UnityEngine.Object.FindObjectsOfType<TallenorUINormalButton>(), b => b.ButtonKey == buttonKey);
			Tap(button ?? new GameObject(buttonKey).AddComponent<TallenorUINormalButton>());
		}

		/// <summary>A button that reports its ID, as a scene or popup file sets it up.</summary>
		public static TallenorUINormalButton IdButton(TallenorUIButtonID buttonID)
		{
			TallenorUINormalButton button = new GameObject(buttonID.ToString()).AddComponent<TallenorUINormalButton>();
			Set(button, "m_UseButtonID", true);
			Set(button, "m_ButtonID", buttonID);
			return button;
		}

		public static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>Sets a field as the scene or prefab file would.</summary>
		public static void Set(object target, string field, object value)
		{
			Field(target.GetType(), field).SetValue(target, value);
		}

		public static T Get<T>(object target, string field)
		{
			return (T)Field(target.GetType(), field).GetValue(target);
		}

		private static FieldInfo Field(Type type, string name)
		{
			FieldInfo field = type.GetField(name, Fields);
			return field != null || type.BaseType == null ? field : Field(type.BaseType, name);
		}

		/// <summary>What the engine's log (standard output) shows while the action runs.</summary>
		public static string Log(Action action)
		{
			TextWriter old = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(old);
			}
			return log.ToString();
		}

		/// <summary>What a scene with in-scene stars holds: the coin dropper (a place for each of up to five
		/// coins) and the gold score bar.</summary>
		public static void AddStarBar()
		{
			GameObject anchor = new GameObject("Anchor_Bottom");
			anchor.SetActive(false);
			anchor.AddComponent<GameGenerateStarView>().starRange = new[]
			{
				new Vector2(-100f, -60f), new Vector2(-50f, -10f), new Vector2(0f, 40f), new Vector2(50f, 90f), new Vector2(100f, 140f)
			};
			anchor.SetActive(true);
			new GameObject("StarBar").AddComponent<GoldScoreBarView>();
		}

		/// <summary>The cameras a scene with a finished-star popup holds: the UI camera with the states icon,
		/// and the dialog canvas camera.</summary>
		public static void AddCameras()
		{
			Child(new GameObject("UICamera"), "statesIcon").transform.parent.gameObject.AddComponent<Camera>();
			new GameObject("DialogCanvas Camera").AddComponent<Camera>();
		}
	}
}
