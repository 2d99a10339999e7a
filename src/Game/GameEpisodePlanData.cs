using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// Game course.
	/// </summary>
	public class GameCourse
	{
		public int m_CourseID;//课程id
		public List<int> m_ContainMission;//课程下包含的任务
		public int m_NextCourseNeedXP;//继续课程下一段需要获得的XP
		public bool m_IsFinalExam;//判定是否是学期考试
		public bool m_IsUnlockPack = true;//是否能有购买入口，如不能，只能通过升级
	}

	/// <summary>
	/// m_DanceLevel is zero-based. The button labels level 2 as "3" and lights markers 0 to 2.
	/// </summary>
	public class GameClassData
	{
		public DanceType m_DanceType;	//舞蹈类型
        public int m_DanceLevel;  //对应舞蹈等级
        public string m_DanceName;  //舞蹈名称
        public int m_UnlockPack;//开启的packID
	}
}
