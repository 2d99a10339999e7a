/*
 * Signal carrying the category just finished, which moves the salon to its next step.
 */
using strange.extensions.signal.impl;

public class HairSalonToNextStepSignal : Signal<HairsalonCategory>
{
	public HairSalonToNextStepSignal()
	{ 
		
	}
}
