/*
 * Supplies the character's next idle animation. After each random pose clip it returns two basic
 * standby clips, then another pose. Poses are drawn at random from five clips on the shared salon
 * data, and the same pose is not picked twice in a row.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public class HairSalonAnimationData: ISceneAnimationData{

	#region IGameScenceAnimData impl

	private List<CCAnimationData> m_basicData;
	
	private List<CCAnimationData> m_PoseData;
	
	private int random_count=0;

	private int oldIndex = -1;

	private bool m_PoseEnable  = true;
	
	public HairSalonAnimationData ()
	{
		HairSalonData data = HairSalonData.Instance;
		m_basicData = new List<CCAnimationData> (){
			data.CA_Salon_Standby01_Noloop
		};

		m_PoseData = new List<CCAnimationData> (){
			data.CA_Salon_Mirror01,
			data.CA_Salon_Mirror02,
			data.CA_Salon_Standby02,
			data.CA_Salon_Look,
			data.CA_Salon_Smile
		};
	}

	public CCAnimationData GetNextAnimData()
	{
		// random_count starts at 0, so the first call returns a pose, giving the order pose,
		// basic, basic, pose.
		if (random_count <= 0)
		{
			random_count = 2;
			int i = this.getRandomIndex();
			return m_PoseData[i];
		}
		else
		{
			random_count--;
			int i = UnityEngine.Random.Range(0, m_basicData.Count);
			return m_basicData[i];
		}
	}

	private int getRandomIndex()
	{
		int i = UnityEngine.Random.Range(0, m_PoseData.Count);
		if( i != oldIndex)
		{
			oldIndex = i;
			return i;
		}
		
		return getRandomIndex();
		
	}


	public void SetPoseEnable(bool enable)
	{
		m_PoseEnable = enable;
	}
	#endregion

}
