/*
 * Signal type whose payload is a clicked GameDanceStudioSkillIconButton.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Game
{
	public class GameDanceStudioSkillIconBtnClickSignal : Signal<GameDanceStudioSkillIconButton>
	{
	}
}
