/// <summary>
/// Dance effect kinds.
/// </summary>
public enum EffectType
{
    LightShadow,
    SceneEffect,
    BodyEffect,
    Interactive
}
