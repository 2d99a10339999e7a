/*
 * Holds the saved task progress under the state name "GameTaskRecord": mission counters and flags,
 * active and completed task records, completed mission ids, and queues of dance types for random
 * and main-chapter tasks. All fields are public with defaults, so a new instance is an empty
 * record.
 */
using System.Collections.Generic;
using TabTale;
using Zenject;
using Game;
using ZenmeNia;
using UnityEngine;

public class GameTaskStateData : IStateData
{	
	public int genericMissionStep = 0;
	public bool genericMissionEnable = false;
	public bool genericIAPMissionEnable = false;
	public int totalCompleteMissionCount = 0;
    public List<TaskRecordData> taskRecordList = new List<TaskRecordData>();
	//需要存储下一次的舞蹈类描
	//存储在第几个章节跳跳排队
	public DanceType recordDanceType = DanceType.Ballet;
	//上一次完成主任务时的随机舞蹈内容是那个，
	//每次完成主舞蹈就清空，每次使用任务开始时候需要刷新，并且保存到本地
	//开启任务，刷新随机舞蹈的内容，并且记录下来，切换章节时候刷新
	public DanceType curRandomDance = DanceType.Ballet;
	/// <summary>
	/// Defaults to -1.
	/// </summary>
	public int m_FontGenericFreeTaskID = -1;
	//保存有限的随机舞蹈任务队列，当完成了指定数量的对应舞蹈任务后，跳出对应的舞蹈队
	public List<DanceType> randomDanceList = new List<DanceType>();
	//主章节存储的 ， 目前为随机队列的数据
	public List<DanceType> recordDanceList = new List<DanceType>();
	/// <summary>
	/// Starts empty.
	/// </summary>
	public List<int> completedMissionIds = new List<int>();
	/// <summary>
	/// Kept apart from taskRecordList, which the task popup lists.
	/// </summary>
	public List<TaskRecordData> completeRecordList = new List<TaskRecordData>();
	public int curAddMissionId = 1;//请勿调用这个变量，这个是停止的时候，用来存储最大的mssion id的，当有全新任务进入的时候，code会在存档里面添加进入

	/// <summary>
	/// Used as this state's identifying key.
	/// </summary>
	public string GetStateName() { return "GameTaskRecord"; }
	
	public override string ToString()  
	{ 
		return "GameTaskStateData: ";
	}
	public string ToLogString()  
	{ 
		return "GameTaskStateData: ";
	}
	
	public IStateData Clone()
	{
		var cloneData = new GameTaskStateData();

		return cloneData;
	}
}
