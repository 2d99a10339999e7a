/*
 * Fades out the dye-water overlays on the face. Each of ten renderer groups, keyed 1 to 10 and
 * holding one renderer each, is tweened to transparent white over one second. When the first
 * renderer's tween completes, every renderer in that group also gets its material color set to
 * transparent white.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 第一次染色后， 脸部有染色效果，6秒消失， 现在写的是1秒消失
/// </summary>
public class HairSalonDyeWaterHideControl : MonoBehaviour {

    public SkinnedMeshRenderer s16;
    public SkinnedMeshRenderer s17;
    public SkinnedMeshRenderer s18;
    public SkinnedMeshRenderer s19;
    public SkinnedMeshRenderer s20;
    public SkinnedMeshRenderer s21;
    public SkinnedMeshRenderer s22;
    public SkinnedMeshRenderer s23;
    public SkinnedMeshRenderer s24;
    public SkinnedMeshRenderer s25;

    Dictionary<int, List<SkinnedMeshRenderer>> dic = new
	Dictionary<int, List<SkinnedMeshRenderer>>();
	private void Awake()
	{
        dic.Add(1, new List<SkinnedMeshRenderer>() { s16 });
        dic.Add(2, new List<SkinnedMeshRenderer>() { s17 });
        dic.Add(3, new List<SkinnedMeshRenderer>() { s18 });
        dic.Add(4, new List<SkinnedMeshRenderer>() { s19 });
        dic.Add(5, new List<SkinnedMeshRenderer>() { s20 });
        dic.Add(6, new List<SkinnedMeshRenderer>() { s21 });
        dic.Add(7, new List<SkinnedMeshRenderer>() { s22 });
        dic.Add(8, new List<SkinnedMeshRenderer>() { s23 });
        dic.Add(9, new List<SkinnedMeshRenderer>() { s24 });
        dic.Add(10, new List<SkinnedMeshRenderer>() { s25 });
	}

	/// <summary>
	/// 1 - 10
	/// </summary>
	/// <param name="index"></param>
	public void HideByIndex(int index)
	{
        // Index 8 hides group 10 instead, and 7 hides groups 7, 8 and 9; any other index hides its
        // own group.
        if (index == 8)
        {
            Hide(10);
        }
       else if (index == 7)
        {
            Hide(7);
            Hide(8);
            Hide(9);
        }
        else
        {
            Hide(index);
        }

		
	}

    void Hide(int index)
	{
		// An index outside 1 to 10 throws KeyNotFoundException.
		List<SkinnedMeshRenderer> list = dic[index];
		SkinnedMeshRenderer first = list[0];
		Color firstColor = Color.white;
		Color current = Color.white;
		current.a = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if(i == 0)
			{
				// Only the first renderer's tween carries the completion callback, which passes
				// the group key so ClearWaterComplete can look the group up again.
				LeanTween.color(first.gameObject, current, 1).setOnComplete(ClearWaterComplete).setOnCompleteParam(index);
			}
			else
			{
				LeanTween.color(list[i].gameObject, current, 1);
			}
		}
	}
	void ClearWaterComplete(System.Object obj)
	{
		int type = (int)obj;//类型索引
		Color firstColor = Color.white;
		firstColor.a = 0;
		List<SkinnedMeshRenderer> list = dic[type];
		for (int i = 0; i < list.Count; i++)
		{
			list[i].material.color = firstColor;
		}
	}

	private void OnDestroy()
	{
		if(dic != null)
		{
			dic.Clear();
			dic = null;
		}
	}
}
