namespace Game
{
	/// <summary>
	/// The products the game sells; the _A and _B ids are the same products under an A/B test.
	/// </summary>
	public enum TallenorStoreID
	{
		FullGame,
		FullVersion,
		AllItems,
		NoAds,
		Spa,
		Doctor,
		UnlimitedTickets,
		BalletPack,
		HipHopPack,
		JazzPack,
		LatinPack,
		ChallengePack,

		FullGame_A,
		FullVersion_A,
		AllItems_A,
		NoAds_A,
		Spa_A,
		Doctor_A,
		UnlimitedTickets_A,
		BalletPack_A,
		HipHopPack_A,
		JazzPack_A,
		LatinPack_A,

		FullGame_B,
		FullVersion_B,
		AllItems_B,
		NoAds_B,
		Spa_B,
		Doctor_B,
		UnlimitedTickets_B,
		BalletPack_B,
		HipHopPack_B,
		JazzPack_B,
		LatinPack_B,
	}
}
