/*
 * Tracks whether each of the eight clinic treatment items is completed, keeps the scene object
 * registered for each item, and awards stars the first time an item is used. SetClinicItemState
 * updates the completion map and sets isAllComplete once every item has turned true. It then calls
 * StarScore, which dispatches the injected signal once per item id. Clean destroys the registered
 * objects and empties the maps.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;

/// <summary>
/// ÊÑèÂ§ßÂà©Â∞èÁôæÁßëËÅåÊ•≠ÂåªÁîünewÁâàÁé©Ê≥ïÊï∞ÊçÆ
/// </summary>
public partial class TallenorClinicData {
    private Dictionary<GameClinicItemId, bool> mItemIsCompleted = null;
    private int completeCount = 0;
    public bool isAllComplete;
    private Dictionary<GameClinicItemId, GameObject> treatItemsDic;

    public List<GameClinicItemId> userItemList = new List<GameClinicItemId>();

    public TallenorClinicData() {
        InitClinicData();
        InitAnimmationData();
    }

    public void InitClinicData() {
        mItemIsCompleted = new Dictionary<GameClinicItemId, bool>();
        mItemIsCompleted.Add(GameClinicItemId.Injector,false);
        mItemIsCompleted.Add(GameClinicItemId.Cotton, false);
        mItemIsCompleted.Add(GameClinicItemId.IceBag, false);
        mItemIsCompleted.Add(GameClinicItemId.Perspective, false);
        mItemIsCompleted.Add(GameClinicItemId.Pill, false);
        mItemIsCompleted.Add(GameClinicItemId.Spray, false);
        mItemIsCompleted.Add(GameClinicItemId.Stethoscope, false);
        mItemIsCompleted.Add(GameClinicItemId.Thermometer, false);
        treatItemsDic = new Dictionary<GameClinicItemId, GameObject>();
    }

    public bool GetClinicItemState(GameClinicItemId itemId) {
        return mItemIsCompleted[itemId];
    }

    public void SetClinicItemState(GameClinicItemId itemId, bool state) {
        // Only a change from false to true is counted, so setting true again on an item that is
        // already done does not raise completeCount; with eight entries, the eighth distinct
        // completion sets isAllComplete.
        if(!mItemIsCompleted[itemId] && state) {
            completeCount++;
            if(completeCount == mItemIsCompleted.Count) {
                isAllComplete = true;
            }
        }
        mItemIsCompleted[itemId] = state;
        if (state) {
            StarScore(itemId);
        }
    }

    public void AddTreatItems(GameClinicItemId id, GameObject target) {
        // The first object registered for an id is kept, and later ones for the same id are
        // ignored.
        if (treatItemsDic.ContainsKey(id)) 
            return;
        treatItemsDic.Add(id, target);
    }
    public GameObject GetTreatItem(GameClinicItemId id) {
        if (!treatItemsDic.ContainsKey(id)) 
            return null;
        return treatItemsDic[id];
    }
    [Inject]
	public GenerateStarSingal generateStarSingal{ get;set;}
	/// <summary>
	/// Star Score when use some item first time 
	/// </summary>
	/// <param name="key">Key.</param>
    public void StarScore(GameClinicItemId key) {
        // Checking userItemList makes the star dispatch happen at most once per item id.
        if (userItemList.Contains(key)) 
            return;
        userItemList.Add(key);
        generateStarSingal.Dispatch(5, 13);
    }

    public void Clean()
    {
        // After this, GetClinicItemState and SetClinicItemState throw KeyNotFoundException until
        // InitClinicData refills the map.
        mItemIsCompleted.Clear();
        foreach(var go in treatItemsDic.Values){
    		if(go != null)
    		     GameObject.Destroy(go);
    	}
        treatItemsDic.Clear();
        ClinicAnimations.Clear();
    }
}
