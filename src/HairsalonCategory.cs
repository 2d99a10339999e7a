/// <summary>
/// Hair salon steps and item categories.
/// </summary>
public enum HairsalonCategory
{
    None,
    Shampoo,
    Shower,
    Direr,
    Scissors,
    Curler,
    HairColor,
    HairColorAuto,
    HairDress,
    ShowRight
}
