using System.Linq;
using Game;
using UnityEngine;

/// <summary>
/// A dancer's look: face shape indices, skin, eye and brow textures and hair colour.
/// </summary>
public class GameRoleDB
{
    /// <summary>
    /// Names given to the rank list's dancers and to random battlers: "Dancer 1" to "Dancer 50".
    /// Internal so that the JSON mapper, which writes public members, leaves it out of saved looks.
    /// </summary>
    internal static readonly string[] GamePlayersName = Enumerable.Range(1, 50).Select(i => "Dancer " + i).ToArray();

    private const int SkinColorCount = 8;
    private const int ShapeCount = 6;
    private const int EyeballCount = 11;
    private const int EyebrowCount = 10;
    private const int HairColorCount = 22;

    public GameRoleID roleID;
    public string name = string.Empty;
    public int eyeball;
    public int eyebrow;
    public int skincolor;
    public int facesize;
    public int eyesize;
    public int nosesie;
    public int mouthsize;
    public int hairColorIndex;

    /// <summary>
    /// A random look on one of the four main girls.
    /// </summary>
    public static GameRoleDB RandomRoleDB()
    {
        GameRoleID[] roles = { GameRoleID.Ava, GameRoleID.Mary, GameRoleID.Judi, GameRoleID.Cate };
        return RandomLook(roles[Random.Range(0, roles.Length)]);
    }

    /// <summary>
    /// A random look on the teammate model, used for battlers' crews.
    /// </summary>
    public static GameRoleDB RandomBattlerOrCrewDB()
    {
        return RandomLook(GameRoleID.Teammate);
    }

    private static GameRoleDB RandomLook(GameRoleID pRoleID)
    {
        GameRoleDB roleDB = new GameRoleDB();
        roleDB.roleID = pRoleID;
        roleDB.name = pRoleID.ToString();
        roleDB.eyeball = Random.Range(0, EyeballCount);
        roleDB.eyebrow = Random.Range(0, EyebrowCount);
        roleDB.skincolor = Random.Range(0, SkinColorCount);
        roleDB.facesize = Random.Range(0, ShapeCount);
        roleDB.eyesize = Random.Range(0, ShapeCount);
        roleDB.nosesie = Random.Range(0, ShapeCount);
        roleDB.mouthsize = Random.Range(0, ShapeCount);
        roleDB.hairColorIndex = Random.Range(0, HairColorCount);
        return roleDB;
    }
}
