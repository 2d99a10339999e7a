/*
 * Signal that pairs an animation data object with a boolean flag.
 */
using strange.extensions.signal.impl;

public class HairSalonSwitchAnimationSignal : Signal<CCAnimationData, bool> {

	public HairSalonSwitchAnimationSignal()
	{ 
		
	}
}
