/*
 * A Strange IoC signal carrying a TallenorSceneID; MapSceneModule binds it.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Game;

public class GuideToEnterSceneSignal : Signal<TallenorSceneID>
{

}
