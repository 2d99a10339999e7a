using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared state of the spa scene: the client, drag and mask flags, and the target points each
/// treatment has to cover (face UV coordinates of the head texture).
/// </summary>
public class SpaData
{
    private static SpaData _this;
    public static SpaData Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new SpaData();
            }
            return _this;
        }
    }

    public static SpaCharacterControl CharacterControl
    {
        get { return Instance.m_CharacterControl; }
    }

    public SpaCharacterControl m_CharacterControl;
    public SpaParticleControl m_Particle;

    public bool canDrag;
    /// <summary>
    /// True from the first cucumber slice pasted until the last one is removed again.
    /// </summary>
    public bool isPasteMask;

    public CCAnimationData CA_Spa_Standby = new CCAnimationData("spa_standby", string.Empty, WrapMode.Once);
    public CCAnimationData CA_Spa_CloseEyes = new CCAnimationData("spa_closeeyes", string.Empty, WrapMode.Once);
    public CCAnimationData CA_Spa_OpenEyes = new CCAnimationData("spa_openeyes", string.Empty, WrapMode.Once);

    public Vector2[] m_PimplePos = new Vector2[]
    {
        new Vector2(0.38f, 0.46f), new Vector2(0.62f, 0.44f), new Vector2(0.45f, 0.62f),
        new Vector2(0.58f, 0.66f), new Vector2(0.33f, 0.58f), new Vector2(0.67f, 0.57f)
    };

    public SpaFinishData m_ConcealerData = new SpaFinishData(
        new Vector2(0.36f, 0.52f), new Vector2(0.64f, 0.52f), new Vector2(0.50f, 0.40f), new Vector2(0.50f, 0.70f));

    public SpaFinishData m_PouchData = new SpaFinishData(
        new Vector2(0.40f, 0.55f), new Vector2(0.60f, 0.55f));

    /// <summary>
    /// Points the cleanser (or the face mask cream) still has to cover in the current step.
    /// </summary>
    public List<Vector2> m_PaintPosList = new List<Vector2>();

    private static readonly Vector2[] FacePoints = new Vector2[]
    {
        new Vector2(0.50f, 0.35f), new Vector2(0.35f, 0.45f), new Vector2(0.65f, 0.45f),
        new Vector2(0.40f, 0.60f), new Vector2(0.60f, 0.60f), new Vector2(0.50f, 0.72f)
    };

    /// <summary>
    /// Local positions (in the cucumbers' parent) of the two eyes.
    /// </summary>
    private static readonly Vector3[] CucumberPos = new Vector3[]
    {
        new Vector3(-95f, 160f, 0f), new Vector3(95f, 160f, 0f)
    };

    /// <summary>
    /// Called when the cleanser or the face-mask step begins: the whole face is to be covered again.
    /// </summary>
    public void ResetPaintPos()
    {
        m_PaintPosList.Clear();
        m_PaintPosList.AddRange(FacePoints);
    }

    public bool IsCleaserFinished()
    {
        return m_PaintPosList.Count == 0;
    }

    public bool InCucumberState()
    {
        return isPasteMask;
    }

    public Vector3 GetCucumberNearPos(Vector3 pos)
    {
        var nearest = CucumberPos[0];
        for (int i = 1; i < CucumberPos.Length; i++)
        {
            if (Vector3.Distance(CucumberPos[i], pos) < Vector3.Distance(nearest, pos))
            {
                nearest = CucumberPos[i];
            }
        }
        return nearest;
    }
}
