/*
 * Hides every fracture and collider, then shows one randomly chosen pair unless the clinic's
 * Perspective item state is set. The index is picked once and reused each time the object is
 * enabled, and the same index selects the popup that Play shows. Play runs a looping scale tween,
 * shows that popup after 1.2 s, and in parallel plays an alarm three times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using TabTale;
using System;
public class StethoscopeDragControl : GameView ,IDragItemAnim {
    [SerializeField]
    GameObject[] fractures;
    [SerializeField]
    GameObject[] colliders;
    [SerializeField]
    GameObject mechineObj;
    [SerializeField]
    BoneGamePopup[] popups;

    [Inject]
    public TallenorClinicData clinicData { get; set; }

    TallenorTweenScale tweenScale;

    /// <summary>
    /// -1 means no index has been chosen yet; fractures, colliders and popups are parallel arrays
    /// indexed by it.
    /// </summary>
    int randomIndex = -1;
	// Use this for initialization
	protected override void Start () {
        base.Start();
        foreach (GameObject  fracture in fractures)
        {
            fracture.SetActive(false);
        }

        foreach (GameObject collider in colliders) {
            collider.SetActive(false);
        }
        InitBouns();
        tweenScale = GetComponent<TallenorTweenScale>();
        tweenScale.enabled = false;
    }

    void InitBouns() {
        if (clinicData.GetClinicItemState(GameClinicItemId.Perspective))
        {
            return;
        }
        if (randomIndex == -1)
        {
            // The int Random.Range excludes the top, so the index runs from 0 to fractures.Length
            // - 1.
            randomIndex = UnityEngine.Random.Range(0, fractures.Length);
        }
        

        fractures[randomIndex].SetActive(true);
        colliders[randomIndex].SetActive(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        InitBouns();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        foreach (GameObject fracture in fractures)
        {
            fracture.SetActive(false);
        }

        foreach (GameObject collider in colliders)
        {
            collider.SetActive(false);
        }
        tweenScale.enabled = false;
    }

    public void Play() {
        StartCoroutine(ShowMechineAnim());
        StartCoroutine(ShowAudio());
    }

    IEnumerator ShowMechineAnim() {
        tweenScale.enabled = true;
        tweenScale.TweenLoop(true, 6, true);
        yield return new WaitForSeconds(1.2f);
        popups[randomIndex].ShowPopup();
        TallenorAudio.PlaySound("sound_effect/button_click_16");
    }
    IEnumerator ShowAudio() {
        // The alarms sound at 0.4, 0.8 and 1.2 s, the last one together with the popup.
        for (int i = 0; i < 3; i++) {
            yield return new WaitForSeconds(0.4f);
            TallenorAudio.PlaySound("sfx/hospital_08_xray_alarm");
        }

    }
}
