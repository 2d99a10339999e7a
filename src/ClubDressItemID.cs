/// <summary>
/// Club dress items.
/// </summary>
public enum ClubDressItemID
{
    ClubDressItem_01,
    ClubDressItem_02,
    ClubDressItem_03,
    ClubDressItem_04,
    ClubDressItem_05,
    ClubDressItem_06,
    ClubDressItem_07,
    ClubDressItem_08
}
