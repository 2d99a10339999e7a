using System;
using System.Collections.Generic;
using Game;
using UnityEngine;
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

	/// <summary>Places each loaded scene's scripts from now on.</summary>
	public static void PlaceOnLoad()
	{
		SceneManager.sceneLoaded += Place;
	}

	private static void Place(Scene scene, LoadSceneMode mode)
	{
		Type manager;
		if (Managers.TryGetValue(scene.name, out manager))
		{
			new GameObject(scene.name).AddComponent(manager);
		}
	}
}
