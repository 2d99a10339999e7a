/*
 * Plain data holders for contest skills and for crew members' looks; they carry no behaviour and
 * are filled and read by other classes such as ContestData.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;


public class GameSkillsData
{
	public int m_Index;
	public string m_IconPath;
	public TallenorLockType m_LockType;
    public int lockCourse;
    public int orderIndex;
	public float m_AniTime;
	public string m_AniCameraPath;
    public CCAnimationData animData;
	public SkillMoveType m_moveType;
    public float cheerTime;
    public bool needLookAt;
    public string m_AnimName;
}

public class GameCrewRoleDataModel
{
    public int skinColorIndex;
    /// <summary>
    /// 全部角色装备的数据.
    /// </summary>
    public List<string> allCloths = new List<string>();
    /// <summary>
    /// 头发颜色.
    /// </summary>
    public int hairColorIndex = 1;
    /// <summary>
    /// 眼睛颜色.
    /// </summary>
    public int eyeColorIndex = 1;
}

public class GameCrewRoleTeamDataModel
{
    /// <summary>
    /// InitCrewRoleTeamData builds two roles per team, with the player-side member at 0 and the
    /// battler-side member at 1.
    /// </summary>
    public GameCrewRoleDataModel[] roles;
    ///有玩家的id 玩家没有模块数据.
    public int index = -1; 
}
