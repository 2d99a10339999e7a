using System;
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using UnityEngine.SceneManagement;

/// <summary>
/// What the missing scene files would hold: the root scripts of each engine scene, put in place when the
/// scene loads. Their serialized references get the engine stand-in's placeholders.
/// </summary>
public static class SceneScripts
{
	public static readonly Dictionary<string, Type> Managers = new Dictionary<string, Type>
	{
		{ "CoverPage", typeof(GameCoverSceneManage) },
		{ "Map", typeof(GameMapSceneManager) },
		{ "DressupBallet", typeof(GameDressupSceneManage) },
		{ "DressupJazz", typeof(GameDressupSceneManage) },
		{ "DressupHiphop", typeof(GameDressupSceneManage) },
		{ "DressupLatin", typeof(GameDressupSceneManage) },
		{ "DanceStudioBallet", typeof(GameDanceStudioSceneManage) },
		{ "DanceStudioJazz", typeof(GameDanceStudioSceneManage) },
		{ "DanceStudioHiphop", typeof(GameDanceStudioSceneManage) },
		{ "DanceStudioLatin", typeof(GameDanceStudioSceneManage) },
		{ "Makeup", typeof(GameMakeupFaceAndEyeSceneManage) },
		{ "Clinic", typeof(ClinicSceneManager) },
		{ "Show", typeof(ShowSceneManager) },
		{ "Contest", typeof(ContestSceneManager) },
		{ "HairSalon", typeof(GameHairSalonScenceManager) },
		{ "Spa", typeof(SpaSceneManager) },
		{ "Gym", typeof(GymSceneManager) },
		{ "Shaping", typeof(ShapingSceneManager) },
		{ "Intro", typeof(IntroSceneManager) },
		{ "Club", typeof(GameClubSceneManage) },
		{ "GOD", typeof(GODTestSceneManager) },
	};

	/// <summary>Scene UI roots that the managers look up in their scene (FindObjectOfType).</summary>
	public static readonly Dictionary<string, Type> UIRoots = new Dictionary<string, Type>
	{
		{ "Club", typeof(GameClubUIControl) },
	};

	/// <summary>Scripts the scene keeps on its manager's own object (the manager reads them with GetComponent).</summary>
	public static readonly Dictionary<string, Type[]> ManagerObjectScripts = new Dictionary<string, Type[]>
	{
		{ "Shaping", new[] { typeof(MakeupNewControl), typeof(ShapingUIControl) } },
		{ "HairSalon", new[] { typeof(HairSalonRoleControl) } },
		{ "DressupBallet", new[] { typeof(TallenorDressupUIControl) } },
		{ "DressupJazz", new[] { typeof(TallenorDressupUIControl) } },
		{ "DressupHiphop", new[] { typeof(TallenorDressupUIControl) } },
		{ "DressupLatin", new[] { typeof(TallenorDressupUIControl) } },
		{ "Makeup", new[] { typeof(MakeupNewControl), typeof(GameMakeupUIControl) } },
		{ "Show", new[] { typeof(GameTaskManager) } },
		{ "Map", new[] { typeof(GameTaskManager) } },
	};

	/// <summary>An object of the scene placed below its manager's after the manager (its scripts refer to the
	/// manager), with these scripts.</summary>
	public static readonly Dictionary<string, Type[]> SceneObjects = new Dictionary<string, Type[]>
	{
		{ "Gym", new[] { typeof(GymDanceButtonController), typeof(GYMRopeGame), typeof(GYMBikeGame), typeof(GYMHulaGame), typeof(GYMWeightGame) } },
		{ "Spa", new[] { typeof(SpaCategoryControl) } },
	};

	/// <summary>References of the manager object's scripts that the scene leaves empty (the scripts check them for
	/// null), script and field: the stand-in's placeholder for them is taken away before the next script is
	/// placed and the scene wakes.</summary>
	public static readonly Dictionary<string, KeyValuePair<Type, string>[]> UnsetReferences = new Dictionary<string, KeyValuePair<Type, string>[]>
	{
		{ "Shaping", new[] { new KeyValuePair<Type, string>(typeof(MakeupNewControl), "m_UIControl") } },
	};

	/// <summary>The player taps the button whose key is buttonKey: the scene's, else an object of that name that
	/// takes taps (an age gate item), else the one the scene file would hold under that name.</summary>
	public static void Press(string buttonKey)
	{
		TallenorUINormalButton button = Array.Find(UnityEngine.Object.FindObjectsOfType<TallenorUINormalButton>(), b => b.ButtonKey == buttonKey);
		GameObject named = GameObject.Find(buttonKey);
		IPointerClickHandler target = button != null || named == null ? button : named.GetComponent<IPointerClickHandler>();
		if (target == null)
		{
			target = new GameObject(buttonKey).AddComponent<TallenorUINormalButton>();
		}
		target.OnPointerClick(new PointerEventData(EventSystem.current));
	}

	/// <summary>Places each loaded scene's scripts from now on.</summary>
	public static void PlaceOnLoad()
	{
		SceneManager.sceneLoaded += Place;
	}

	private static void Place(Scene scene, LoadSceneMode mode)
	{
		Type manager;
		Type uiRoot;
		if (UIRoots.TryGetValue(scene.name, out uiRoot))
		{
			new GameObject(uiRoot.Name).AddComponent(uiRoot);
		}
		if (Managers.TryGetValue(scene.name, out manager))
		{
			GameObject sceneRoot = new GameObject(scene.name);
			KeyValuePair<Type, string>[] unset;
			bool hasUnset = UnsetReferences.TryGetValue(scene.name, out unset);
			sceneRoot.SetActive(!hasUnset);
			Type[] scripts;
			if (ManagerObjectScripts.TryGetValue(scene.name, out scripts))
			{
				foreach (Type script in scripts)
				{
					sceneRoot.AddComponent(script);
					if (hasUnset)
					{
						Array.ForEach(Array.FindAll(unset, reference => reference.Key == script), reference => Unset(sceneRoot, reference));
					}
				}
			}
			sceneRoot.AddComponent(manager);
			sceneRoot.SetActive(true);
			Type[] objectScripts;
			if (SceneObjects.TryGetValue(scene.name, out objectScripts))
			{
				GameObject sceneObject = new GameObject(objectScripts[0].Name);
				sceneObject.transform.SetParent(sceneRoot.transform, false);
				Array.ForEach(objectScripts, script => sceneObject.AddComponent(script));
			}
		}
	}

	private static void Unset(GameObject sceneRoot, KeyValuePair<Type, string> reference)
	{
		Component script = sceneRoot.GetComponent(reference.Key);
		System.Reflection.FieldInfo field = reference.Key.GetField(reference.Value, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		Component placeholder = (Component)field.GetValue(script);
		field.SetValue(script, null);
		UnityEngine.Object.DestroyImmediate(placeholder.gameObject);
	}
}
