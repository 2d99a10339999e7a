using UnityEngine;

/// <summary>
/// The bone game shown over the fracture the x-ray found: it pops up in place, the player drags its
/// bone pieces (ClinicPieceDragItemView) onto their places, and once every piece is in, the x-ray
/// treatment is done and the tools, locked while it played, can be dragged again.
/// </summary>
public class BoneGamePopup : TabTale.GameView
{
    [Inject]
    public TallenorClinicData clinicData { get; set; }

    [Inject]
    public ClinicItemDragSingal itemDragSignal { get; set; }

    private int m_PlacedCount;

    public void ShowPopup()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        ClinicPieceDragItemView[] pieces = GetComponentsInChildren<ClinicPieceDragItemView>(true);
        m_PlacedCount = 0;
        foreach (ClinicPieceDragItemView piece in pieces)
        {
            piece.OnDragSuccess = () => OnPiecePlaced(pieces.Length);
        }
    }

    private void OnPiecePlaced(int pieceCount)
    {
        m_PlacedCount++;
        if (m_PlacedCount == pieceCount)
        {
            clinicData.SetClinicItemState(GameClinicItemId.Perspective, true);
            itemDragSignal.Dispatch(true);
        }
    }
}
