/*
 * Ties the Cloth component on this object to the object's active state: OnEnable turns the cloth
 * simulation on and OnDisable turns it off, using the Cloth that Start caches.
 */
using UnityEngine;
using TabTale;
using Game;

public class DressClothControl : GameView {
    Cloth dressCloth;

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }
    // Use this for initialization
    protected override void Start() {
        base.Start();
        // Unity calls OnEnable before Start on first activation, so that first OnEnable finds no
        // cached Cloth yet and leaves the cloth as it is.
        if (dressCloth == null) {
            dressCloth = this.GetComponent<Cloth>();
        }
    }
    protected override void AddListeners() {
        base.AddListeners();
        gameGlobalData.DressClothStateSignal.AddListener(ResetDressCloth);
    }

    protected override void RemoveListeners() {
        gameGlobalData.DressClothStateSignal.RemoveListener(ResetDressCloth);
        base.RemoveListeners();
    }

    private void ResetDressCloth() {
    }

    private void OnEnable()
    {
        Debug.LogError("xxxxxxxxxxxxx : OnEnable");
        if (dressCloth != null)
        {
            dressCloth.enabled = true;
        }
    }

    private void OnDisable()
    {
        Debug.LogError("xxxxxxxxxxxxx : OnDisable");
        if (dressCloth != null)
        {
            dressCloth.enabled = false;
        }
    }
}
