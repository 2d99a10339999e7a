/*
 * Maps each clinic treatment item to the animation clip, optional narration path and wrap mode
 * played when it is used, and also holds the standby and win clips; the constructor in the other
 * part of the class fills the map, and GetItemAnim reads from it.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TallenorClinicData {
    public CCAnimationData ClinicStandBy = new CCAnimationData("clinic_standby01",string.Empty, WrapMode.Once);
    public CCAnimationData ClinicWin = new CCAnimationData("clinic_shengli","narrations/player@clinic_shengli", WrapMode.Once);
    Dictionary<GameClinicItemId,CCAnimationData> ClinicAnimations;

    void InitAnimmationData(){
    	ClinicAnimations = new Dictionary<GameClinicItemId, CCAnimationData>();
    	ClinicAnimations.Add(GameClinicItemId.Injector, new CCAnimationData("clinic_dazhen","narrations/player@clinic_dazhen", WrapMode.Once));
    	ClinicAnimations.Add(GameClinicItemId.Cotton, new CCAnimationData("clinic_penwu",string.Empty, WrapMode.Once));
    	// Spray reuses the same clip name as Cotton, and entries given string.Empty have no
    	// narration.
    	ClinicAnimations.Add(GameClinicItemId.Spray, new CCAnimationData("clinic_penwu",string.Empty, WrapMode.Once));
    	ClinicAnimations.Add(GameClinicItemId.IceBag, new CCAnimationData("clinic_icebag","narrations/player@clinic_icebag", WrapMode.Once));
    	ClinicAnimations.Add(GameClinicItemId.Thermometer, new CCAnimationData("clinic_thermometer",string.Empty, WrapMode.Once));
    	ClinicAnimations.Add(GameClinicItemId.Pill, new CCAnimationData("clinic_chiyao","narrations/player@clinic_chiyao", WrapMode.Once));
    	ClinicAnimations.Add(GameClinicItemId.Stethoscope, new CCAnimationData("clinic_echometer",string.Empty, WrapMode.Once));
    }

    public CCAnimationData GetItemAnim(GameClinicItemId id){
    	// An id with no entry, such as Perspective, yields null instead of throwing, and so does
    	// every id once Clean has emptied the map.
    	if(!ClinicAnimations.ContainsKey(id))
    		return null;
    	return ClinicAnimations[id];
    }
}
