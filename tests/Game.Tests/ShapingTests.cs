/*
 * Drives the Shaping scene, where a girl and her face shapes are chosen, and checks what is saved.
 * EnterShaping builds the scene's objects by hand. The Tap helpers press a button and wait one
 * second, and TapItem picks a category and then one of its items. Tests that check saving stop the
 * engine and start again on the same folder. The last test reuses MapTests.EnterMap to check the
 * avatar file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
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
			List<string> loaded = Boot.Enter(TallenorSceneID.Shaping, scene =>
			{
				GameObject root = new GameObject("Shaping");
				// The root stays inactive while its components are added, so none of them wakes
				// before the makeup control's UI reference is removed and the other two are
				// attached.
				root.SetActive(false);
				MakeupNewControl makeup = root.AddComponent<MakeupNewControl>();
				// Destroys the UI object that m_UIControl points to and clears the field, so the
				// makeup control runs with no UI.
				UnityEngine.Object.DestroyImmediate(Boot.Get<Component>(makeup, "m_UIControl").gameObject);
				Boot.Set(makeup, "m_UIControl", null);
				root.AddComponent<ShapingUIControl>();
				root.AddComponent<ShapingSceneManager>();
				root.SetActive(true);
			});
			// One second lets the scene start before the caller taps anything.
			EngineHost.RunSeconds(1f);
			return loaded;
		}

		private static void Tap(string buttonKey)
		{
			Boot.Press(buttonKey);
			EngineHost.RunSeconds(1f);
		}

		private static void Tap(TallenorUINormalButton button)
		{
			Boot.Tap(button);
			EngineHost.RunSeconds(1f);
		}

		private static void TapItem(ShapingCategory category, int index)
		{
			// Taps the category first and then the item with the given index. Each tap waits a
			// second, so the chosen category's items exist before they are searched.
			Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<ShapingCategoryButton>(), b => b.CategoryData.Category == category));
			Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<ShapingItemButton>(), b => b.ShapingItemData.m_Index == index));
		}

		[Fact]
		public void ChoosingAGirlAndTwoShapesIsSavedAndLoadedBack()
		{
			string folder = Boot.NewDataFolder();
			Boot.Start(folder);
			GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();
			// Mary's base values are read before shaping; they give the expected values and let
			// the test check the traits it never touched.
			GameRoleDB mary = globalData.roleBasicInfos(GameRoleID.Mary, false);
			EnterShaping();
			Tap("selectRole");
			Tap("character2");
			EngineHost.RunSeconds(2f);
			Assert.Equal("Mary", GameObject.Find("m_NameText").GetComponent<UnityEngine.UI.Text>().text);
			// Adding 1 and 2 mod 6 changes each value from Mary's base and keeps it within 0..5.
			// For example, a base face of 5 gives 0, and a base nose of 4 gives 0.
			int face = (mary.facesize + 1) % 6;
			int nose = (mary.nosesie + 2) % 6;
			TapItem(ShapingCategory.Face, face);
			TapItem(ShapingCategory.Nose, nose);
			EngineHost.Stop();

			Boot.Start(folder);
			GameRoleStateModel roles = TallenorRoot.GetInstance<GameRoleStateModel>();
			globalData = TallenorRoot.GetInstance<GameGlobalData>();
			// After the restart, the role is Mary with her base skin colour, the face and nose are
			// the chosen shapes, and the eye size is unchanged.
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
			GameRecordStateModel record = Boot.Start(folder);
			// At flow step 1, the scene must keep the edit-name button hidden.
			record.FlowStep = 1;
			List<string> loaded = EnterShaping();
			Assert.False(UnityEngine.Object.FindObjectOfType<ShapingSceneManager>().editNameBtn.activeSelf);
			Tap(Boot.IdButton(TallenorUIButtonID.Common_Complete));
			// Completing loads only Map.
			Assert.Equal(new[] { "Map" }, loaded);
			EngineHost.Stop();

			// Flow step 2 is read back after the restart, so completing the shaping saved it.
			Assert.Equal(2, Boot.Start(folder).FlowStep);
			EngineHost.Stop();
		}

		[Fact]
		public void AfterTheFlowTheNameCanBeChangedAndIsSaved()
		{
			Boot.StartPastFlow();
			EnterShaping();
			// Past the flow, the edit-name button is shown.
			Assert.True(UnityEngine.Object.FindObjectOfType<ShapingSceneManager>().editNameBtn.activeSelf);
			Tap("rename");
			// Sets both the shown text and the input field to the new name before saving.
			GameObject.Find("m_Text").GetComponent<UnityEngine.UI.Text>().text = "Zoe";
			GameObject.Find("m_InputField").GetComponent<UnityEngine.UI.InputField>().text = "Zoe";
			// The save button is found by ID among buttons that use IDs.
			Tap(Array.Find(UnityEngine.Object.FindObjectsOfType<TallenorUINormalButton>(), b => b.UseButtonID && b.ButtonID == TallenorUIButtonID.Popup_Save));
			Assert.Equal("Zoe", TallenorRoot.GetInstance<GameGlobalData>().curRoleInfos.name);
			Assert.Equal("Zoe", GameObject.Find("m_NameText").GetComponent<UnityEngine.UI.Text>().text);
			Assert.False(TallenorMainController.isPopupShowing);
			EngineHost.Stop();
		}

		[Fact]
		public void AFreshPlayerComesWithHerHairAndHerMapAvatarIsTaken()
		{
			Boot.Start();
			GameMapSceneManager map = MapTests.EnterMap();
			// A fresh player entering Map leaves the small avatar image file at its texture path.
			Assert.True(System.IO.File.Exists(map.GetTexturePersistentDataPath("characterAvatarImageSamll")));
			EngineHost.Stop();
		}
	}
}
