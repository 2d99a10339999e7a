/*
 * Holds the salon's shared state in a lazily created singleton: hair color, step-completion lists,
 * shampoo counters, the standard character animation clips, a hair-to-texture index table and a
 * color palette. Init must run before AddFinishedCategory or GetTrueHairTextureIndex, because it
 * creates the completion list and fills the table. A static extension class beside it gives each
 * category its picker grid layout, button prefab name, item count and display order.
 */
using System.Collections.Generic;
using UnityEngine;


public class HairSalonData
{
	#region single
	private static HairSalonData _this;
	public static HairSalonData Instance
	{
		get
		{
			// The instance is created on first access and never replaced, so fields that Init does
			// not reset keep their values between uses.
			if (_this == null)
			{
				_this = new HairSalonData(); 
			}
			return _this;
		}
	}
	#endregion




	/// <summary>
	/// 当前染发颜色
	/// </summary>
	public Color currentHairColor;

	#region 判断子步骤
	public static float baseWinIncrease = 0.05f;
	private float _winIncrease;
	public float winIncrease
	{
		set
		{
			_winIncrease = value;
		}
		get
		{
			return _winIncrease;
		}
	}

	public void clearWinIncrease()
	{
		this._winIncrease = 0;
	}

	#endregion

	#region 染色
	public static string GetRandomHairID()
	{
		// With 33 dress items, Range(1, 34) yields 1 to 33, so 7 becomes hair_007_001.
		int m_hairDressCount = HairsalonCategory.HairDress.GetItemCount();
		return "hair_" + string.Format("{0:D3}", UnityEngine.Random.Range(1, m_hairDressCount + 1)) + "_001";
	}

	public void ChangeHairColor(GameObject pObj, Color pColor)
	{
		var r = pObj.GetComponentInChildren<SkinnedMeshRenderer>();
		// Renderer.material returns this renderer's own instance, so only this object's hair is
		// recolored.
		Material mat = r.material;
		ProceduralMaterial data = mat as ProceduralMaterial;
		data.SetProceduralColor("Output_Color", pColor);
		data.RebuildTextures();
	}

	public static Color GetRandomHairColor()
	{
		// Range's upper bound is exclusive, giving 1 to 21, which GetChangeColorByIndex shifts to
		// array indices 0 to 20.
		int index = UnityEngine.Random.Range(1, 22);
		return Instance.GetChangeColorByIndex(index);
	}
	#endregion


	public List<HairsalonCategory> finishStepList;
	public List<HairsalonCategory> completeStepList;
	public void Init()
	{
		// The list and the texture table are created anew, so Init can run again per session
		// without duplicate-key errors from Add.
		completeStepList = new List<HairsalonCategory>();
		shampooCount = 0;
		shampooWorked = false;
		InitTextureIndexDic();
	}

	public void AddFinishedCategory(HairsalonCategory category)
	{
		// Duplicates are ignored, so each category is recorded once.
		if (!completeStepList.Contains(category))
		{
			completeStepList.Add(category);
		}
	}

	public bool canDrag;
	public int shampooCount = 0;
	public GameObject oil;
	public bool shampooWorked = false;

	#region 标准动画资源
	
	/// <summary>
	/// Standby01 exists in a looping form and a one-shot form that share a clip name; the idle
	/// sequence uses the one-shot form.
	/// </summary>
	public CCAnimationData CA_Salon_Standby01 = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Loop);
	public CCAnimationData CA_Salon_Standby01_Noloop = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Once);
	public CCAnimationData CA_Salon_Standby02 = new CCAnimationData("salon_standby_02", "voice/player@salon_standby_02", WrapMode.Once);
	
	public CCAnimationData CA_Salon_Smile = new CCAnimationData("salon_smile", "voice/player@salon_smile", WrapMode.Once);
	public CCAnimationData CA_Salon_Mirror01 = new CCAnimationData("salon_mirror_01", "voice/player@salon_mirror_01", WrapMode.Once);
	public CCAnimationData CA_Salon_Mirror02 = new CCAnimationData("salon_mirror_02", "voice/player@salon_mirror_02", WrapMode.Once);
	public CCAnimationData CA_Salon_Look = new CCAnimationData("salon_look", string.Empty, WrapMode.Once);
	
	public CCAnimationData CA_Salon_Win = new CCAnimationData("salon_win", "voice/player@salon_win", WrapMode.Once);

	#endregion

	public Dictionary<int , int> HairIndexConvertTexTrueIndexDic;
	public void InitTextureIndexDic()
	{
		HairIndexConvertTexTrueIndexDic = new Dictionary<int, int>();
		// Indices 0 to 23 map to themselves; 24 to 32 reuse earlier textures, for example hair 24
		// uses texture 8; 33 maps to itself.
		HairIndexConvertTexTrueIndexDic.Add(0,0);
		HairIndexConvertTexTrueIndexDic.Add(1,1);
		HairIndexConvertTexTrueIndexDic.Add(2,2);
		HairIndexConvertTexTrueIndexDic.Add(3,3);
		HairIndexConvertTexTrueIndexDic.Add(4,4);
		HairIndexConvertTexTrueIndexDic.Add(5,5);
		HairIndexConvertTexTrueIndexDic.Add(6,6);
		HairIndexConvertTexTrueIndexDic.Add(7,7);
		HairIndexConvertTexTrueIndexDic.Add(8,8);
		HairIndexConvertTexTrueIndexDic.Add(9,9);
		HairIndexConvertTexTrueIndexDic.Add(10,10);
		HairIndexConvertTexTrueIndexDic.Add(11,11);
		HairIndexConvertTexTrueIndexDic.Add(12,12);
		HairIndexConvertTexTrueIndexDic.Add(13,13);
		HairIndexConvertTexTrueIndexDic.Add(14,14);
		HairIndexConvertTexTrueIndexDic.Add(15,15);
		HairIndexConvertTexTrueIndexDic.Add(16,16);
		HairIndexConvertTexTrueIndexDic.Add(17,17);
		HairIndexConvertTexTrueIndexDic.Add(18,18);
		HairIndexConvertTexTrueIndexDic.Add(19,19);
		HairIndexConvertTexTrueIndexDic.Add(20,20);
		HairIndexConvertTexTrueIndexDic.Add(21,21);
		HairIndexConvertTexTrueIndexDic.Add(22,22);
		HairIndexConvertTexTrueIndexDic.Add(23,23);

		HairIndexConvertTexTrueIndexDic.Add(24,8);
		HairIndexConvertTexTrueIndexDic.Add(25,13);
		HairIndexConvertTexTrueIndexDic.Add(26,1);
		HairIndexConvertTexTrueIndexDic.Add(27,4);
		HairIndexConvertTexTrueIndexDic.Add(28,10);
		HairIndexConvertTexTrueIndexDic.Add(29,5);
		HairIndexConvertTexTrueIndexDic.Add(30,6);
		HairIndexConvertTexTrueIndexDic.Add(31,2);
		HairIndexConvertTexTrueIndexDic.Add(32,3);
		HairIndexConvertTexTrueIndexDic.Add(33,33);
	}
	public int GetTrueHairTextureIndex(int hairIndex)
	{
		// An index outside 0 to 33 throws, and the table exists only after Init.
		return HairIndexConvertTexTrueIndexDic[hairIndex];
	}

	public Color GetChangeColorByIndex(int index)
    {
		// The index is 1-based, so valid values are 1 to 21, and index 1 reads the first entry.
		string[] changeColorList = new string[21] { "FFFFFFFF", "222032FF", "FFC46CFF", "FDC718FF", "FF930BFF", "AE5600FF", "EE4F2BFF", "723224FF", "90583AFF", "C6474AFF", "C32715FF", "F03434FF", "F03486FF", "F74EF9FF", "9912E1FF", "672DE2FF", "2972EAFF", "26BEF0FF", "36EEC8FF", "45D746FF", "9FD745FF" };
        Color color = Color.white;
		ColorUtility.TryParseHtmlString("#" + changeColorList[index-1], out color);
		return color;
	}

	public List<string> newItemsUsedList = new List<string>();
}


public static class HairsalonCategoryExtensions
{
	/// <summary>
	/// Every category starts with 10 px top and bottom padding and 20 px vertical spacing; only the
	/// color and dress categories set a cell size.
	/// </summary>
	public static GridInfo GetGridInfo(this HairsalonCategory category)
	{
		var info = new GridInfo();
		info.padding = new RectOffset(0, 0, 10, 10);
		info.spacing = new Vector2(0, 20);
		switch (category)
		{
			case HairsalonCategory.HairColor:
				info.cellSize = new Vector2(86, 150);
				break;
			case HairsalonCategory.HairColorAuto:
				info.cellSize = new Vector2(86, 150);
				break;
			// Dress buttons are wider and have tighter spacing and no top padding.
			case HairsalonCategory.HairDress:
				info.padding = new RectOffset(0, 0, 0, 10);
				info.cellSize = new Vector2(146, 150);
				info.spacing = new Vector2(0, 15);
				break;
		}
		return info;
	}

	public static string GetPrefabsName(this HairsalonCategory category)
	{
		switch (category)
		{
			case HairsalonCategory.HairColor:
				return "hair_button_color";
			case HairsalonCategory.HairDress:
				return "hair_button_dress";
		}
		// Categories without a button prefab get an empty name.
		return string.Empty;
	}

	public static int GetItemCount(this HairsalonCategory category)
	{
		switch (category)
		{
			case HairsalonCategory.HairColor:
				// 21 matches the palette length in GetChangeColorByIndex; 33 sets
				// GetRandomHairID's range.
				return 21;
			case HairsalonCategory.HairDress:
				return 33;
		}
		return 0;
	}

	public static int[] GetSortArray(this HairsalonCategory category)
	{
		if (category == HairsalonCategory.HairColor)
		{
			// Display order of the 21 color indices, with 6, 11, 17 and 18 listed first; other
			// categories get null.
			return new int[21] { 6, 11, 17, 18, 1, 2, 3, 4, 5, 7, 8, 9, 10, 12, 13, 14, 15, 16, 19, 20, 21 };
		}
		return null;
	}
}
