using Game;
using UnityEngine;

/// <summary>
/// One character animation: the animator state to play, the sound that goes with it and whether
/// it loops.
/// </summary>
public class CCAnimationData
{
	public string AnimName;
	public string AudioPath;
	public TallenorAudioID AudioID;
	public WrapMode mWrapMode;

	public CCAnimationData(string animName) : this(animName, string.Empty, WrapMode.Once)
	{
	}

	public CCAnimationData(string animName, string audioPath) : this(animName, audioPath, WrapMode.Once)
	{
	}

	public CCAnimationData(string animName, string audioPath, WrapMode wrapMode)
	{
		AnimName = animName;
		AudioPath = audioPath;
		mWrapMode = wrapMode;
	}

	public CCAnimationData(string animName, TallenorAudioID audioID, WrapMode wrapMode) : this(animName, string.Empty, wrapMode)
	{
		AudioID = audioID;
	}
}
