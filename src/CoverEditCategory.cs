/*
 * Enumerates four categories, BG through Cover, for classifying cover edits.
 */
using Game;

public enum CoverEditCategory
{
    BG,
    Sticker,
    Dec,
    Cover
}
