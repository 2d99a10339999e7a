/*
 * A map button that holds a scene ID, passes each click to a replaceable callback, and on
 * registration can swap the inherited original scale for a serialized one.
 */
using Game;

public class MapHouseButton : ZenmeNia.TallenorUINormalButton
{
    public TallenorSceneID m_SceneID;


    public System.Action<MapHouseButton> onButtonClick = t => { return; };

    [UnityEngine.SerializeField]
    private UnityEngine.Vector3 m_DefaultOriginalScale = UnityEngine.Vector3.zero;

    protected override void OnRegister() {
        base.OnRegister();
        // A zero vector means no override was set, so the inherited scale stays as it is.
        if (m_DefaultOriginalScale != UnityEngine.Vector3.zero) {
            m_OriginalScale = m_DefaultOriginalScale;
        }
    }

    protected override void  OnClick() {
        base.OnClick();
        onButtonClick(this);
    }
}
