using TabTale;
using UnityEngine;

/// <summary>
/// A double gym circle: two circles (child DanceSceneButtons) shown at once, each hit or missed on
/// its own; the pair goes away when both are done.
/// </summary>
public class DanceSceneDoubleButton : GameView
{
    private DanceSceneButton[] m_Buttons;

    protected override void Awake()
    {
        base.Awake();
        m_Buttons = GetComponentsInChildren<DanceSceneButton>();
    }

    public void setButtonPosition(Vector2[] positions, bool isLocal)
    {
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].SetButtonPosition(positions[i], isLocal);
        }
    }

    public void SetAnimSpeed(float speed)
    {
        foreach (var button in m_Buttons)
        {
            button.SetAnimSpeed(speed);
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
