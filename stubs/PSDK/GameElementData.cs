// Stands in for the publisher SDK's game-element record passed with rewarded-video requests and results.
public class GameElementData
{
    public string key;

    public GameElementData(GameElementType pType, string pKey, int pValue)
    {
        key = pKey;
    }
}
