/*
 * Identifies the game's characters; their value names are stored as text, as in curRoleId.
 */
namespace Game
{
    public enum GameRoleID
    {
        Ava,
        Mary,
        Judi,
        Cate,
        Coach,
        Judge,
        Jonny,
        Teammate,
        ClinicModel
    }
}
