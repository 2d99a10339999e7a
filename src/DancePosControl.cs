/*
 * Chooses stage points for a dancer's next move from a ring of point transforms and a centre
 * point, returning their local positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DancePosControl : MonoBehaviour {

	[SerializeField]
	List<Transform> PointTransform;

	[SerializeField]
	Transform CenterPoint;

    public int CurPointIndex;

    public bool isCenter;
	
	/// <summary>
	/// Works from CurPointIndex without changing it and hands the chosen ring index back through
	/// targetIndex. Insideline moves two points forward with wrap-around, e.g. with 6 points index
	/// 5 becomes 7 and wraps to 1. Sideline moves one back, with 0 wrapping to the last point.
	/// Other types keep the current index, and Center reports that index but returns CenterPoint.
	/// </summary>
	public Vector3 GetTargetPoint (SkillMoveType type,ref int targetIndex) {
        int tempIndex = CurPointIndex;
		
        //内圈的
		if(type == SkillMoveType.Insideline) {
			tempIndex += 2;
			if(tempIndex >= PointTransform.Count){
				tempIndex = Mathf.Abs(tempIndex -  PointTransform.Count); 
			}
            
        }else if(type == SkillMoveType.Sideline) {
            tempIndex -= 1;
            if (tempIndex < 0)
            {
                tempIndex = PointTransform.Count - 1; 
            }
        }

        targetIndex = tempIndex;
        if (type == SkillMoveType.Center)
            return CenterPoint.localPosition;

		return PointTransform[tempIndex].localPosition;
	}

	public Vector3 GetCurPoint {
		get {
			return PointTransform [CurPointIndex].localPosition;
		}
	}
}
