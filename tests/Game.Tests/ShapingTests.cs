using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
	public class ShapingTests
	{
		/// <summary>Enters Shaping with the scripts its scene keeps on the manager's object (the makeup control's
		/// list is not in this scene); returns the names of the scenes loaded after it.</summary>
		private static List<string> EnterShaping()
		{
			List<string> loaded = new List<string>();
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				loaded.Add(scene.name);
				if (scene.name == "Shaping")
				{
					GameObject root = new GameObject("Shaping");
					root.SetActive(false);
					MakeupNewControl makeup = root.AddComponent<MakeupNewControl>();
					FieldInfo makeupUI = typeof(MakeupNewControl).GetField("m_UIControl", Private);
					UnityEngine.Object.DestroyImmediate(((Component)makeupUI.GetValue(makeup)).gameObject);
					makeupUI.SetValue(makeup, null);
					root.AddComponent<ShapingUIControl>();
					root.AddComponent<ShapingSceneManager>();
					root.SetActive(true);
				}
			};
			TallenorMainController.EnterScene(TallenorSceneID.Shaping);
			EngineHost.RunSeconds(1f);
			loaded.Clear();
			return loaded;
		}

		/// <summary>The player taps the button: the one on screen with that key, else the scene's one of that name.</summary>
		private static void Tap(string buttonKey)
		{
			TallenorUINormalButton button = Array.Find(UnityEngine.Object.FindObjectsOfType<TallenorUINormalButton>(), b => b.ButtonKey == buttonKey);
			Tap(button ?? new GameObject(buttonKey).AddComponent<TallenorUINormalButton>());
		}

		private static void Tap(TallenorUINormalButton button)
		{
			button.OnPointerClick(new PointerEventData(EventSystem.current));
			EngineHost.RunSeconds(1f);
		}

		private static void TapItem(ShapingCategory category, int index)
		{
			Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<ShapingCategoryButton>(), b => b.CategoryData.Category == category));
			Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<ShapingItemButton>(), b => b.ShapingItemData.m_Index == index));
		}

		/// <summary>A button that reports its ID, as the scene or popup file sets it up.</summary>
		private static TallenorUINormalButton IdButton(TallenorUIButtonID buttonID)
		{
			TallenorUINormalButton button = new GameObject(buttonID.ToString()).AddComponent<TallenorUINormalButton>();
			typeof(TallenorUINormalButton).GetField("m_UseButtonID", Private).SetValue(button, true);
			typeof(TallenorUINormalButton).GetField("m_ButtonID", Private).SetValue(button, buttonID);
			return button;
		}

		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		[Fact]
		public void ChoosingAGirlAndTwoShapesIsSavedAndLoadedBack()
		{
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			GameRoleDB mary = globalData.roleBasicInfos(GameRoleID.Mary, false);
			EnterShaping();
			Tap("selectRole");
			Tap("character2");
			EngineHost.RunSeconds(2f);
			Assert.Equal("Mary", GameObject.Find("m_NameText").GetComponent<UnityEngine.UI.Text>().text);
			int face = (mary.facesize + 1) % 6;
			int nose = (mary.nosesie + 2) % 6;
			TapItem(ShapingCategory.Face, face);
			TapItem(ShapingCategory.Nose, nose);
			EngineHost.Stop();

			Boot.Start(folder);
			GameRoleStateModel roles = TallenorRoot.GetInstance<GameRoleStateModel>();
			globalData = TallenorRoot.GetInstance<GameGlobalData>();
			Assert.Equal("Mary", roles.curRoleId);
			Assert.Equal(mary.skincolor, roles.selectRoleDB.skincolor);
			Assert.Equal(face, globalData.curRoleInfos.facesize);
			Assert.Equal(nose, globalData.curRoleInfos.nosesie);
			Assert.Equal(mary.eyesize, globalData.curRoleInfos.eyesize);
			EngineHost.Stop();
		}
	
		[Fact]
		public void CompletingTheFirstShapingSetsFlowStep2SavedAndGoesToTheMap()
		{
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			GameRecordStateModel record = TallenorRoot.GetInstance<GameRecordStateModel>();
			record.FlowStep = 1;
			List<string> loaded = EnterShaping();
			Assert.False(UnityEngine.Object.FindObjectOfType<ShapingSceneManager>().editNameBtn.activeSelf);
			Tap(IdButton(TallenorUIButtonID.Common_Complete));
			Assert.Equal(new[] { "Map" }, loaded);
			EngineHost.Stop();

			Boot.Start(folder);
			Assert.Equal(2, TallenorRoot.GetInstance<GameRecordStateModel>().FlowStep);
			EngineHost.Stop();
		}

		[Fact]
		public void AfterTheFlowTheNameCanBeChangedAndIsSaved()
		{
			Boot.Start();
			TallenorRoot.GetInstance<GameRecordStateModel>().FlowStep = 7;
			EnterShaping();
			Assert.True(UnityEngine.Object.FindObjectOfType<ShapingSceneManager>().editNameBtn.activeSelf);
			Tap("rename");
			GameObject.Find("m_Text").GetComponent<UnityEngine.UI.Text>().text = "Zoe";
			GameObject.Find("m_InputField").GetComponent<UnityEngine.UI.InputField>().text = "Zoe";
			Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<TallenorUINormalButton>(), b => b.UseButtonID && b.ButtonID == TallenorUIButtonID.Popup_Save));
			Assert.Equal("Zoe", TallenorRoot.GetInstance<GameGlobalData>().curRoleInfos.name);
			Assert.Equal("Zoe", GameObject.Find("m_NameText").GetComponent<UnityEngine.UI.Text>().text);
			Assert.False(TallenorMainController.isPopupShowing);
			EngineHost.Stop();
		}
	}
}
