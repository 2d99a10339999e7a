using TabTale;
using UnityEngine;

/// <summary>
/// A double gym circle: two circles (child DanceSceneButtons) shown at once, each hit or missed on
/// its own; the pair goes away when both are done.
/// </summary>
public class DanceSceneDoubleButton : GameView
{
    [SerializeField]
    private DanceSceneButton[] m_Buttons = new DanceSceneButton[0];

    protected override void Awake()
    {
        base.Awake();
        if (m_Buttons.Length == 0)
        {
            m_Buttons = GetComponentsInChildren<DanceSceneButton>();
        }
    }

    public void setButtonPosition(Vector2[] positions, bool isLocal)
    {
        for (int i = 0; i < m_Buttons.Length && i < positions.Length; i++)
        {
            if (m_Buttons[i] != null)
            {
                m_Buttons[i].SetButtonPosition(positions[i], isLocal);
            }
        }
    }

    public void SetAnimSpeed(float speed)
    {
        foreach (var button in m_Buttons)
        {
            if (button != null)
            {
                button.SetAnimSpeed(speed);
            }
        }
    }

    private void Update()
    {
        foreach (var button in m_Buttons)
        {
            if (button != null)
            {
                return;
            }
        }
        Destroy(gameObject);
    }
}
