/// <summary>
/// Which side of a dance battle a dancer is on.
/// </summary>
public enum RoleType
{
    Player,
    Oppenont
}
