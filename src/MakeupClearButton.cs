using UnityEngine;
using ZenmeNia;

/// <summary>
/// The last button of a makeup item list: it wipes the shown category off the face.
/// </summary>
public class MakeupClearButton : TallenorUINormalButton
{
    private TallenorMakeupCategory m_Category;

    public static MakeupClearButton CreateClearButton(Transform parent)
    {
        return TallenorLoad.InstantiateOrCreate<MakeupClearButton>("button/MakeupClearButton", parent, TallenorLoad.TransStayOption.Non);
    }

    public void SetData(TallenorMakeupCategory category)
    {
        m_Category = category;
    }

    protected override void OnClick()
    {
        base.OnClick();
        var control = FindObjectOfType<TallenorMakeupControl>();
        if (control != null)
        {
            control.Clear(m_Category);
        }
    }
}
