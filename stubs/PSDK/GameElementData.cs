// Stands in for the publisher SDK's game-element record passed with rewarded-video requests and results.
public class GameElementData
{
    public GameElementType type;
    public string key;
    public int value;

    public GameElementData(GameElementType pType, string pKey, int pValue)
    {
        type = pType;
        key = pKey;
        value = pValue;
    }
}
