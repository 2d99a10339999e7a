/*
 * Enumerates three cover photo identifiers, numbered 01 through 03 in order.
 */
using Game;

public enum CoverPhotoID
{
    CS_Cover_01,
    CS_Cover_02,
    CS_Cover_03

}
