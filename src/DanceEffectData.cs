/*
 * Builds a fixed catalog of stage effects for each dance type, and keeps the effect ids the player
 * has currently picked. The constructor fills a dictionary that maps each DanceType to four
 * ordered categories (scene, body, light-shadow, interactive). Each category holds items that pair
 * a UI icon path with the name of a prefab to instantiate. The lookup methods return the stored
 * lists themselves, so any change a caller makes to them changes the catalog for every later
 * caller. A separate record holds at most one chosen id per EffectType, and a small table maps
 * order indexes to lock numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using strange.extensions.signal.impl;

/// <summary>
/// Owns both the read-only effect catalog and the mutable per-category selection record. The
/// catalog is complete once the constructor returns, so the lookup methods can be called
/// immediately after construction.
/// </summary>
public class DanceEffectData
{
	/// <summary>
	/// None of the three signals is dispatched inside this class; other code dispatches them and
	/// adds listeners to them, and this object only hosts them.
	/// </summary>
	public Signal<EffectCateData> curEffectCateClickSignal = new Signal<EffectCateData>();
	public Signal<EffectItemData> curEffectItemClickSignal = new Signal<EffectItemData>();
	/// <summary>
	/// Carries the affected item together with a flag, so a single signal serves both selecting and
	/// clearing an item.
	/// </summary>
	public Signal<EffectItemData,bool> curEffectItemSelectSignal = new Signal<EffectItemData, bool>();

	/// <summary>
	/// Filled once by InitDanceEffect with five keys. Each value list is added in orderIndex order
	/// 0 to 3, so a category's list position equals its orderIndex.
	/// </summary>
	private Dictionary<DanceType,List<EffectCateData>> allEffectCateDic;

	/// <summary>
	/// Holds one id per EffectType: recording a second id for the same type replaces the first.
	/// GetStageDataList and haveSelect read only the values, never the keys.
	/// </summary>
	private Dictionary<EffectType, string> recordStageDataDic = new Dictionary<EffectType, string>();

	/// <summary>
	/// Maps an order index to a lock number; only the six pairs added in the constructor exist, and
	/// any other index is reported as -1 by GetSemesterLockNum.
	/// </summary>
	private Dictionary<int,int> semesterLockDic = new Dictionary<int, int>();

	public DanceEffectData()
	{
		// Builds the catalog first, so allEffectCateDic is never null once an instance exists.
		InitDanceEffect();

		// A fresh dictionary replaces the one from the field initializer, so the table holds
		// exactly the six pairs below and nothing else. The keys are sparse (0, 3, 4, 7, 8, 12);
		// indexes in between, such as 1 or 5, have no entry.
		semesterLockDic = new Dictionary<int, int>();
		semesterLockDic.Add(0,3);
		semesterLockDic.Add(3,15);
		semesterLockDic.Add(4,6);
		semesterLockDic.Add(7,18);
		semesterLockDic.Add(8,9);
		semesterLockDic.Add(12,12);
	}

	/// <summary>
	/// Stores the current dance type for other code; no method in this class reads it, and the
	/// lookups take the dance type as a parameter instead.
	/// </summary>
	public DanceType curDanceType{get;set;}

	/// <summary>
	/// Builds all five dance entries. The same local variables are reused across regions, but each
	/// is pointed at a newly constructed object before use, so no category or item object is shared
	/// between two dance types or two categories. Mutating the Ballet hand items therefore does not
	/// affect the Jazz hand items.
	/// </summary>
	private void InitDanceEffect()
	{
		// A new dictionary is created on every run, so running this again replaces the whole
		// catalog instead of adding duplicate keys.
		allEffectCateDic = new Dictionary<DanceType, List<EffectCateData>>();

		// The category list for the dance type being built; it is reassigned to a new list at the
		// start of each region.
		List<EffectCateData> _dataList4 = new List<EffectCateData>();

		#region 舞剧效果
		// Scene category at orderIndex 0. uiContentNormal and uiContentFocus are the icon paths
		// for the unselected and focused states of the category button.
		EffectCateData _data11 = new EffectCateData();
		_data11.orderIndex = 0;
		_data11.curEffectType = EffectType.SceneEffect;
		_data11.uiContentNormal = "EffectUI/show_icon_effect_scene";
		_data11.uiContentFocus = "EffectUI/show_icon_effect_scene01";

		// Each item pairs an icon path (uiContent) with a prefab name (instancePrefab). Scene
		// items leave uniqueSelect at its default of false.
		EffectItemData _item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_bubble";
		_item11.instancePrefab = "Ballet_Effect_Body_001";

		_data11.itemDataList.Add(_item11);

		// A new instance is required before each Add. Reusing the previous object and only
		// changing its fields would put one object into the list several times, leaving every
		// entry with the last values written.
		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_butterfly";
		_item11.instancePrefab = "Ballet_Effect_Body_002";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_flower";
		_item11.instancePrefab = "Ballet_Effect_Body_003";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_heart";
		_item11.instancePrefab = "Ballet_Effect_Body_004";

		_data11.itemDataList.Add(_item11);

		// The category is added after all its items, but it is stored by reference, so the order
		// of these two steps does not change the result.
		_dataList4.Add(_data11);

		EffectCateData _data12 = new EffectCateData();
		_data12.orderIndex = 1;
		_data12.curEffectType = EffectType.BodyEffect;
		_data12.uiContentNormal = "EffectUI/show_icon_effect_hand";
		_data12.uiContentFocus = "EffectUI/show_icon_effect_hand01";

		// Every body-effect item sets uniqueSelect to true, unlike the scene items above.
		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_01";
		_item11.instancePrefab = "Common_Effect_Hand_001";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_02";
		_item11.instancePrefab = "Common_Effect_Hand_002";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_03";
		_item11.instancePrefab = "Common_Effect_Hand_003";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_04";
		_item11.instancePrefab = "Common_Effect_Hand_004";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_dataList4.Add(_data12);

		EffectCateData _data13 = new EffectCateData();
		_data13.orderIndex = 2;
		_data13.curEffectType = EffectType.LightShadow;
		_data13.uiContentNormal = "EffectUI/show_icon_effect_foot";
		_data13.uiContentFocus = "EffectUI/show_icon_effect_foot01";

		// Ballet light-shadow items set both uniqueSelect and showUiSelect. The showUiSelect
		// assignment writes the same true value the field already holds by default.
		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/lighting_01";
		_item11.instancePrefab = "Ballet_Effect_LightShadow_001";
		_item11.uniqueSelect = true;
		_item11.showUiSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/lighting_02";
		_item11.instancePrefab = "Ballet_Effect_LightShadow_002";
		_item11.uniqueSelect = true;
		_item11.showUiSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/lighting_03";
		_item11.instancePrefab = "Ballet_Effect_LightShadow_003";
		_item11.uniqueSelect = true;
		_item11.showUiSelect = true;

		_data13.itemDataList.Add(_item11);

		_dataList4.Add(_data13);

		EffectCateData _data14 = new EffectCateData();
		_data14.orderIndex = 3;
		_data14.curEffectType = EffectType.Interactive;
		_data14.uiContentNormal = "EffectUI/show_icon_effect_cheer";
		_data14.uiContentFocus = "EffectUI/show_icon_effect_cheer01";

		// Interactive items, like scene items, leave uniqueSelect false. This category has two
		// items, where the other categories have three or four.
		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/guzhang_ico";
		_item11.instancePrefab = "Common_Effect_Audio_001";

		_data14.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/hecai_ico";
		_item11.instancePrefab = "Common_Effect_Audio_002";

		_data14.itemDataList.Add(_item11);

		_dataList4.Add(_data14);

		// Dictionary.Add throws ArgumentException if the key is already present, so each DanceType
		// must appear in exactly one region.
		allEffectCateDic.Add(DanceType.Ballet,_dataList4);
		#endregion

		#region 嘻哈效果
		// Same four categories and orderIndex values as Ballet. The scene items here use the
		// Hiphop_Effect_Stage prefabs with foot icons, and the light-shadow items use the
		// Effect_Foot prefabs.
		_dataList4 = new List<EffectCateData>();
		_data11 = new EffectCateData();
		_data11.orderIndex = 0;
		_data11.curEffectType = EffectType.SceneEffect;
		_data11.uiContentNormal = "EffectUI/show_icon_effect_scene";
		_data11.uiContentFocus = "EffectUI/show_icon_effect_scene01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_01";
		_item11.instancePrefab = "Hiphop_Effect_Stage_001";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_02";
		_item11.instancePrefab = "Hiphop_Effect_Stage_002";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_03";
		_item11.instancePrefab = "Hiphop_Effect_Stage_003";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_04";
		_item11.instancePrefab = "Hiphop_Effect_Stage_004";

		_data11.itemDataList.Add(_item11);

		_dataList4.Add(_data11);

		_data12 = new EffectCateData();
		_data12.orderIndex = 1;
		_data12.curEffectType = EffectType.BodyEffect;
		_data12.uiContentNormal = "EffectUI/show_icon_effect_hand";
		_data12.uiContentFocus = "EffectUI/show_icon_effect_hand01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_01";
		_item11.instancePrefab = "Common_Effect_Hand_001";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_02";
		_item11.instancePrefab = "Common_Effect_Hand_002";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_03";
		_item11.instancePrefab = "Common_Effect_Hand_003";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_04";
		_item11.instancePrefab = "Common_Effect_Hand_004";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_dataList4.Add(_data12);

		_data13 = new EffectCateData();
		_data13.orderIndex = 2;
		_data13.curEffectType = EffectType.LightShadow;
		_data13.uiContentNormal = "EffectUI/show_icon_effect_foot";
		_data13.uiContentFocus = "EffectUI/show_icon_effect_foot01";

		// These light-shadow items set uniqueSelect but not showUiSelect, which keeps its default
		// value of true.
		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_1";
		_item11.instancePrefab = "Effect_Foot_001";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_2";
		_item11.instancePrefab = "Effect_Foot_002";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_3";
		_item11.instancePrefab = "Effect_Foot_003";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_dataList4.Add(_data13);

		_data14 = new EffectCateData();
		_data14.orderIndex = 3;
		_data14.curEffectType = EffectType.Interactive;
		_data14.uiContentNormal = "EffectUI/show_icon_effect_cheer";
		_data14.uiContentFocus = "EffectUI/show_icon_effect_cheer01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/guzhang_ico";
		_item11.instancePrefab = "Common_Effect_Audio_001";

		_data14.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/hecai_ico";
		_item11.instancePrefab = "Common_Effect_Audio_002";

		_data14.itemDataList.Add(_item11);

		_dataList4.Add(_data14);

		allEffectCateDic.Add(DanceType.Hiphop,_dataList4);
		#endregion

		#region 爵士效果
		// Jazz repeats the Ballet item set field for field, but as separate objects.
		_dataList4 = new List<EffectCateData>();
		_data11 = new EffectCateData();
		_data11.orderIndex = 0;
		_data11.curEffectType = EffectType.SceneEffect;
		_data11.uiContentNormal = "EffectUI/show_icon_effect_scene";
		_data11.uiContentFocus = "EffectUI/show_icon_effect_scene01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_bubble";
		_item11.instancePrefab = "Ballet_Effect_Body_001";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_butterfly";
		_item11.instancePrefab = "Ballet_Effect_Body_002";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_flower";
		_item11.instancePrefab = "Ballet_Effect_Body_003";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_heart";
		_item11.instancePrefab = "Ballet_Effect_Body_004";

		_data11.itemDataList.Add(_item11);

		_dataList4.Add(_data11);

		_data12 = new EffectCateData();
		_data12.orderIndex = 1;
		_data12.curEffectType = EffectType.BodyEffect;
		_data12.uiContentNormal = "EffectUI/show_icon_effect_hand";
		_data12.uiContentFocus = "EffectUI/show_icon_effect_hand01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_01";
		_item11.instancePrefab = "Common_Effect_Hand_001";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_02";
		_item11.instancePrefab = "Common_Effect_Hand_002";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_03";
		_item11.instancePrefab = "Common_Effect_Hand_003";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_04";
		_item11.instancePrefab = "Common_Effect_Hand_004";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_dataList4.Add(_data12);

		_data13 = new EffectCateData();
		_data13.orderIndex = 2;
		_data13.curEffectType = EffectType.LightShadow;
		_data13.uiContentNormal = "EffectUI/show_icon_effect_foot";
		_data13.uiContentFocus = "EffectUI/show_icon_effect_foot01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/lighting_01";
		_item11.instancePrefab = "Ballet_Effect_LightShadow_001";
		_item11.uniqueSelect = true;
		_item11.showUiSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/lighting_02";
		_item11.instancePrefab = "Ballet_Effect_LightShadow_002";
		_item11.uniqueSelect = true;
		_item11.showUiSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/lighting_03";
		_item11.instancePrefab = "Ballet_Effect_LightShadow_003";
		_item11.uniqueSelect = true;
		_item11.showUiSelect = true;

		_data13.itemDataList.Add(_item11);

		_dataList4.Add(_data13);

		_data14 = new EffectCateData();
		_data14.orderIndex = 3;
		_data14.curEffectType = EffectType.Interactive;
		_data14.uiContentNormal = "EffectUI/show_icon_effect_cheer";
		_data14.uiContentFocus = "EffectUI/show_icon_effect_cheer01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/guzhang_ico";
		_item11.instancePrefab = "Common_Effect_Audio_001";

		_data14.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/hecai_ico";
		_item11.instancePrefab = "Common_Effect_Audio_002";

		_data14.itemDataList.Add(_item11);

		_dataList4.Add(_data14);

		allEffectCateDic.Add(DanceType.Jazz,_dataList4);
		#endregion

		#region 拉丁效果
		// Latin repeats the Hiphop item set field for field, but as separate objects.
		_dataList4 = new List<EffectCateData>();
		_data11 = new EffectCateData();
		_data11.orderIndex = 0;
		_data11.curEffectType = EffectType.SceneEffect;
		_data11.uiContentNormal = "EffectUI/show_icon_effect_scene";
		_data11.uiContentFocus = "EffectUI/show_icon_effect_scene01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_01";
		_item11.instancePrefab = "Hiphop_Effect_Stage_001";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_02";
		_item11.instancePrefab = "Hiphop_Effect_Stage_002";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_03";
		_item11.instancePrefab = "Hiphop_Effect_Stage_003";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_04";
		_item11.instancePrefab = "Hiphop_Effect_Stage_004";

		_data11.itemDataList.Add(_item11);

		_dataList4.Add(_data11);

		_data12 = new EffectCateData();
		_data12.orderIndex = 1;
		_data12.curEffectType = EffectType.BodyEffect;
		_data12.uiContentNormal = "EffectUI/show_icon_effect_hand";
		_data12.uiContentFocus = "EffectUI/show_icon_effect_hand01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_01";
		_item11.instancePrefab = "Common_Effect_Hand_001";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_02";
		_item11.instancePrefab = "Common_Effect_Hand_002";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_03";
		_item11.instancePrefab = "Common_Effect_Hand_003";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_04";
		_item11.instancePrefab = "Common_Effect_Hand_004";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_dataList4.Add(_data12);

		_data13 = new EffectCateData();
		_data13.orderIndex = 2;
		_data13.curEffectType = EffectType.LightShadow;
		_data13.uiContentNormal = "EffectUI/show_icon_effect_foot";
		_data13.uiContentFocus = "EffectUI/show_icon_effect_foot01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_1";
		_item11.instancePrefab = "Effect_Foot_001";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_2";
		_item11.instancePrefab = "Effect_Foot_002";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_3";
		_item11.instancePrefab = "Effect_Foot_003";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_dataList4.Add(_data13);

		_data14 = new EffectCateData();
		_data14.orderIndex = 3;
		_data14.curEffectType = EffectType.Interactive;
		_data14.uiContentNormal = "EffectUI/show_icon_effect_cheer";
		_data14.uiContentFocus = "EffectUI/show_icon_effect_cheer01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/guzhang_ico";
		_item11.instancePrefab = "Common_Effect_Audio_001";

		_data14.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/hecai_ico";
		_item11.instancePrefab = "Common_Effect_Audio_002";

		_data14.itemDataList.Add(_item11);

		_dataList4.Add(_data14);

		allEffectCateDic.Add(DanceType.Latin,_dataList4);
		#endregion

		#region 文娱队形效果
		// Challenge also repeats the Hiphop item set, again as separate objects.
		_dataList4 = new List<EffectCateData>();
		_data11 = new EffectCateData();
		_data11.orderIndex = 0;
		_data11.curEffectType = EffectType.SceneEffect;
		_data11.uiContentNormal = "EffectUI/show_icon_effect_scene";
		_data11.uiContentFocus = "EffectUI/show_icon_effect_scene01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_01";
		_item11.instancePrefab = "Hiphop_Effect_Stage_001";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_02";
		_item11.instancePrefab = "Hiphop_Effect_Stage_002";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_03";
		_item11.instancePrefab = "Hiphop_Effect_Stage_003";

		_data11.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.SceneEffect;
		_item11.uiContent = "EffectUI/effect_foot_04";
		_item11.instancePrefab = "Hiphop_Effect_Stage_004";

		_data11.itemDataList.Add(_item11);

		_dataList4.Add(_data11);

		_data12 = new EffectCateData();
		_data12.orderIndex = 1;
		_data12.curEffectType = EffectType.BodyEffect;
		_data12.uiContentNormal = "EffectUI/show_icon_effect_hand";
		_data12.uiContentFocus = "EffectUI/show_icon_effect_hand01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_01";
		_item11.instancePrefab = "Common_Effect_Hand_001";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_02";
		_item11.instancePrefab = "Common_Effect_Hand_002";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_03";
		_item11.instancePrefab = "Common_Effect_Hand_003";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.BodyEffect;
		_item11.uiContent = "EffectUI/effect_hand_04";
		_item11.instancePrefab = "Common_Effect_Hand_004";
		_item11.uniqueSelect = true;

		_data12.itemDataList.Add(_item11);

		_dataList4.Add(_data12);

		_data13 = new EffectCateData();
		_data13.orderIndex = 2;
		_data13.curEffectType = EffectType.LightShadow;
		_data13.uiContentNormal = "EffectUI/show_icon_effect_foot";
		_data13.uiContentFocus = "EffectUI/show_icon_effect_foot01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_1";
		_item11.instancePrefab = "Effect_Foot_001";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_2";
		_item11.instancePrefab = "Effect_Foot_002";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.LightShadow;
		_item11.uiContent = "EffectUI/foot_3";
		_item11.instancePrefab = "Effect_Foot_003";
		_item11.uniqueSelect = true;

		_data13.itemDataList.Add(_item11);

		_dataList4.Add(_data13);

		_data14 = new EffectCateData();
		_data14.orderIndex = 3;
		_data14.curEffectType = EffectType.Interactive;
		_data14.uiContentNormal = "EffectUI/show_icon_effect_cheer";
		_data14.uiContentFocus = "EffectUI/show_icon_effect_cheer01";

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/guzhang_ico";
		_item11.instancePrefab = "Common_Effect_Audio_001";

		_data14.itemDataList.Add(_item11);

		_item11 = new EffectItemData();
		_item11.curEffectType = EffectType.Interactive;
		_item11.uiContent = "EffectUI/hecai_ico";
		_item11.instancePrefab = "Common_Effect_Audio_002";

		_data14.itemDataList.Add(_item11);

		_dataList4.Add(_data14);

		allEffectCateDic.Add(DanceType.Challenge,_dataList4);
		#endregion	
	}

	/// <summary>
	/// Returns the catalog's own list for a known dance type, so sorting or editing the result
	/// changes what later callers see. For a type with no entry it returns a new empty list on each
	/// call, and adding to that list registers nothing in the catalog.
	/// </summary>
	public List<EffectCateData> GetEffectDataList(DanceType pDance)
	{
		if(allEffectCateDic.ContainsKey(pDance))
		{
			return allEffectCateDic[pDance];
		}

		return new List<EffectCateData>();
	}

	/// <summary>
	/// Scans the dance type's categories and returns the item list of the first category whose type
	/// matches, by reference. For example, (LightShadow, Hiphop) reaches index 2 and returns the
	/// three Effect_Foot items. An unknown dance type, or a category type that is absent for that
	/// dance, yields a new empty list.
	/// </summary>
	public List<EffectItemData> GetEffectItemList(EffectType pCate,DanceType pDance)
	{
		List<EffectItemData> _dataList3 = new List<EffectItemData>();

		if(allEffectCateDic.ContainsKey(pDance))
		{
			List<EffectCateData> _dataList4 = allEffectCateDic[pDance];
			for (int i = 0; i < _dataList4.Count; i++) 
			{
				if(_dataList4[i].curEffectType == pCate)
				{
					// Assigning the category's list, rather than copying it, is what makes the
					// returned list the stored one.
					_dataList3 = _dataList4[i].itemDataList;
					// Each dance type holds one category per EffectType, so stopping at the first
					// match loses nothing.
					break;
				}
			}
		}

		return _dataList3;
	}

	/// <summary>
	/// Replaces any earlier id for the same type. For example, AddEffectData(BodyEffect, "a")
	/// followed by AddEffectData(BodyEffect, "b") leaves only "b" under BodyEffect. Without the
	/// removal, the second Add would throw on the duplicate key.
	/// </summary>
	public void AddEffectData(EffectType pType,string pId)
	{
		RemoveEffectData(pType);

		recordStageDataDic.Add(pType,pId);
	}

	/// <summary>
	/// Does nothing when the type has no recorded id, so it can be called whether or not a
	/// selection exists.
	/// </summary>
	public void RemoveEffectData(EffectType pType)
	{
		if(recordStageDataDic.ContainsKey(pType))
		{
			recordStageDataDic.Remove(pType);
		}
	}

	/// <summary>
	/// Returns a new list copied from the recorded values on every read, so changes to it do not
	/// reach the record. Two types holding the same id produce that id twice in the list.
	/// </summary>
	public List<string> GetStageDataList
	{
		get
		{
			// The list order follows the dictionary's enumeration order, which Dictionary does not
			// define; callers should not rely on it to match EffectType order.
			return recordStageDataDic.Values.ToList<string>();
		}
	}

	/// <summary>
	/// Returns true when any category currently holds the id. The search is a linear pass over the
	/// values, compared with the default case-sensitive string equality.
	/// </summary>
	public bool haveSelect(string pId)
	{
		return recordStageDataDic.Values.Contains(pId);
	}

	/// <summary>
	/// Returns the stored number for a listed index, and -1 otherwise. For example, 7 gives 18, 12
	/// gives 12 and 1 gives -1, so callers must treat -1 as "no entry" rather than as a real lock
	/// number.
	/// </summary>
	public int GetSemesterLockNum(int pOrderIndex)
	{
		if(!semesterLockDic.ContainsKey(pOrderIndex))
		{
			return -1;
		}
		return semesterLockDic[pOrderIndex];
	}
		
}

/// <summary>
/// One category of the catalog: its effect type, its button position, its two icon paths and the
/// items shown under it.
/// </summary>
public class EffectCateData
{
	public EffectType curEffectType;
	/// <summary>
	/// Matches the category's position in its dance type's list, because InitDanceEffect adds the
	/// categories in this order.
	/// </summary>
	public int orderIndex;
	/// <summary>
	/// No catalog entry overrides this button prefab name, so every category uses it.
	/// </summary>
	public string uiPrefab = "DanceEffectCateButton";
	public string uiContentNormal = string.Empty;
	public string uiContentFocus = string.Empty;

	/// <summary>
	/// Created with the object, so InitDanceEffect can add items to it right after construction.
	/// </summary>
	public List<EffectItemData> itemDataList = new List<EffectItemData>();
}

/// <summary>
/// One selectable effect: its category type, the icon path shown in the UI and the prefab name to
/// instantiate.
/// </summary>
public class EffectItemData
{
	public EffectType curEffectType;
	/// <summary>
	/// In the catalog this is true for every BodyEffect and LightShadow item, and left false for
	/// every SceneEffect and Interactive item.
	/// </summary>
	public bool uniqueSelect;
	public string itemId = string.Empty;
	/// <summary>
	/// No catalog entry overrides this button prefab name, so every item uses it.
	/// </summary>
	public string uiPrefab = "DanceEffectItemButton";
	public string uiContent = string.Empty;
	public string instancePrefab = string.Empty;
	/// <summary>
	/// Defaults to true, and no catalog entry sets it to false.
	/// </summary>
	public bool showUiSelect = true;
}
