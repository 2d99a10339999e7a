/*
 * Signal carrying a hair index; the cropped-hair piece with that index drops its strands.
 */
using strange.extensions.signal.impl;

public class HairSalonPutdownHairSignal : Signal<int> {

	public HairSalonPutdownHairSignal()
	{ 
		
	}
}
