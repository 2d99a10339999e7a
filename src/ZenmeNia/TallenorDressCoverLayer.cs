namespace ZenmeNia
{
	/// <summary>
	/// Where on the body a dress item sits; callers hide all items of a layer at once.
	/// </summary>
	public enum TallenorDressCoverLayer
	{
		None,
		Head_Glasses,
		Top_Underwear,
		Top_Coat,
		Top_Necklace,
		Top_Bracelet,
		Top_Elbow,
		Top_Gloves,
		Dress,
		Bottom_Pants,
		Bottom_Stocking,
		Bottom_Shoes,
	}
}
