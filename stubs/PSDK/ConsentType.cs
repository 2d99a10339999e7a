// Stands in for the publisher SDK's consent kind: personalised ads (PA) or not (NPA).
namespace TabTale.Plugins.PSDK
{
    public enum ConsentType
    {
        NPA,
        PA
    }
}
