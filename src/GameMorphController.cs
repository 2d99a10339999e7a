/*
 * Shapes the current role's face through blend shape weights. SetMorphValue maps a shaping
 * category to a start blend shape index and a renderer, and SetSignalMorphValue switches on the
 * chosen option within a run of six shapes. The skin category goes through separate color methods
 * instead.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;

public class GameMorphController : GameView
{
    private ShapingCategory curShapingCategory = ShapingCategory.Face;

    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    public void SetMorphValue(ShapingCategory pStep, int pIndex)
    {
        //切换身体形态值
        switch (pStep)
        {
            case ShapingCategory.Face:
                SetSignalMorphValue(pIndex, 6, Game.TallenorRoleRendererID.Head);
                break;
            case ShapingCategory.Eye:
                SetSignalMorphValue(pIndex, 18, Game.TallenorRoleRendererID.Head);
                SetSignalMorphValue(pIndex, 0, Game.TallenorRoleRendererID.EyeBall);
                SetSignalMorphValue(pIndex, 0, Game.TallenorRoleRendererID.Eyelash);
                break;
            case ShapingCategory.Nose:
                SetSignalMorphValue(pIndex, 12, Game.TallenorRoleRendererID.Head);
                break;
            case ShapingCategory.Mouth:
                SetSignalMorphValue(pIndex, 0, Game.TallenorRoleRendererID.Head);
                break;
            case ShapingCategory.Skin:
                SetSkinColorValue(pIndex, Game.TallenorRoleRendererID.Head);
                SetSkinColorValue(pIndex, Game.TallenorRoleRendererID.Body);
                SetSkinColorValue(pIndex, Game.TallenorRoleRendererID.Arm);
                SetSkinColorValue(pIndex, Game.TallenorRoleRendererID.Leg);
                SetSkinColorValue(pIndex, Game.TallenorRoleRendererID.Head);
                SetDressColor(pIndex);
                break;
        }
    }

    private void SetSignalMorphValue(int pIndex, int pStartIndex, Game.TallenorRoleRendererID pType)
    {
        var smr = roleControl.CurRole.Body.GetRenderer(pType);
        if (smr != null)
        {
            // Sets six consecutive shapes starting at pStartIndex: the one at offset pIndex gets
            // weight 100 and the rest get 0. For Eye with pIndex 2, Head shapes 18 to 23 become
            // 0,0,100,0,0,0. A pIndex outside 0 to 5 sets all six to 0, and a missing renderer
            // leaves the mesh untouched.
            for (int i = 0; i < 6; i++)
            {
                float value = pIndex == i ? 100 : 0;
                smr.SetBlendShapeWeight(pStartIndex + i, value);
            }
        }
    }

    private void SetSkinColorValue(int pIndex, Game.TallenorRoleRendererID pType)
    {

    }

    private void SetDressColor(int pIndex)
    {

    }
}
