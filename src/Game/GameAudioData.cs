using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The game's own sound effects, named by what they accompany; bound as the game's
    /// ITallenorAudioData.
    /// </summary>
    public class GameAudioData : ITallenorAudioData
    {
        public const string burstAppear = "sound_effect/burst_appear";
        public const string popupOpen = "sound_effect/popup_open";
        public const string scoreRolling = "sound_effect/score_rolling";
        public const string skillIconFall = "sound_effect/skill_icon_fall";
    }
}
