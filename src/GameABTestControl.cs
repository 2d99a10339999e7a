/*
 * Keeps one persistent instance that, each time PSDK reports a loaded configuration, polls until
 * the external configuration exists and then reads an experiment group. The A/B test type is kept
 * in PlayerPrefs, so curABTestType survives restarts and reads None until a type has been saved.
 * The first completed read raises OnPsdkInit once; later reads neither raise it again nor change
 * the stored type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using TabTale.Plugins.PSDK;
using System;

public class GameABTestControl : MonoBehaviour
{
    private readonly string curABTestKey = "curABTestKey";
    private static GameABTestControl abTestCtrl = null;
    public static GameABTestControl Instance
    {
        get{ return abTestCtrl;}
    }

	public Action OnPsdkInit;
	/// <summary>
	/// Set after the first completed read; it gates both the stored-type switch and the OnPsdkInit
	/// call.
	/// </summary>
	private bool haveGetCallBack = false;

	public ABTestType editorABTestType;

    void Awake()
    {
        // A second instance destroys this component and returns before subscribing, so only the
        // first instance handles configuration events.
        if (abTestCtrl != null)
        {
            Destroy(this);
            return;
        }
        abTestCtrl = this;
        DontDestroyOnLoad(this.gameObject);
        PsdkEventSystem.Instance.onConfigurationLoaded += OnConfigurationLoaded;
    }

    void OnConfigurationLoaded()
    {
        Debug.LogError("GameABTestControl => OnConfigurationLoaded");
        // Stops any earlier poll first, so repeated load events never leave two polling coroutines
        // running.
        if (ProcessPSDKDCoro != null)
        {
            StopCoroutine(ProcessPSDKDCoro);
        }
        ProcessPSDKDCoro = StartCoroutine(ProcessPSDKData());
    }

    UnityEngine.Coroutine ProcessPSDKDCoro = null;

    IEnumerator ProcessPSDKData()
    {
        for (; ; )
        {
            if (PSDKMgr.Instance.GetExternalConfiguration() == null)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                break;
            }
        }
        string locationkey = PSDKMgr.Instance.GetExternalConfiguration().GetExperimentGroup();
        locationkey = "N/A";
        locationkey = locationkey.ToUpper();
        switch (locationkey)
        {
            case "A":
                if (!haveGetCallBack) SetCurABTestType(ABTestType.ATest);
                break;
            case "B":
                if (!haveGetCallBack) SetCurABTestType(ABTestType.BTest);
                break;
        }
		if (!haveGetCallBack)
		{
			haveGetCallBack = true;
			if (OnPsdkInit != null) OnPsdkInit();
		}
        Debug.LogError("GameABTestControl curABTestType is : " + curABTestType);
    }
    public ABTestType curABTestType
    {
        get{
            if (!PlayerPrefs.HasKey(curABTestKey))
            {
                return ABTestType.None;
            }
            return (ABTestType)PlayerPrefs.GetInt(curABTestKey); 
        }
    }

    void SetCurABTestType(ABTestType pType)
    {
        PlayerPrefs.SetInt(curABTestKey, (int)pType);
    }

}
