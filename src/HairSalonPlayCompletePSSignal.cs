/*
 * Signal carrying a finished category; the item view records it and plays the finish effect.
 */
using strange.extensions.signal.impl;

public class HairSalonPlayCompletePSSignal : Signal<HairsalonCategory> {

	public HairSalonPlayCompletePSSignal()
	{ 

	}
}
