/*
 * A parameterless Strange IoC signal, bound by MapSceneModule's signal setup.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class RankPopupCloseSignal : Signal
{
	
}
