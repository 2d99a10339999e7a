/*
 * Spawns gold prefab instances under a parent and splits a value among them. Each instance's
 * "Gold" child gets a GameGoldMoveView holding its share. generateStarSingal drives the randomly
 * placed row (GenerateArrayStar, or GenerateStar for even splits), while ShowStarFlyWithPos spawns
 * at a given point and sends each coin flying at once. allValue adds up the values of accepted
 * signals and blocks further generation once it reaches 100.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TabTale;
using Game;
using ZenmeNia;
using ValdeTix;

public class GameGenerateStarView : GameView
{
    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

    /// <summary>
    /// Per-slot local x ranges. The signal path indexes this and stars by spawn index, so count
    /// must not exceed its length.
    /// </summary>
    public Vector2[] starRange;
    public float y;

    [SerializeField]
    private Transform m_ParentTransform;

	

	/// <summary>
	/// Sized to starRange in OnRegister; holds the last instance spawned in each slot.
	/// </summary>
	GameObject[] stars;

	int allValue;

    protected override void OnRegister()
    {
        base.OnRegister();

        generateStarSingal.AddListener(startGenerateStar);

		stars = new GameObject[starRange.Length];
    }



    protected override void OnUnRegister()
    {
        generateStarSingal.RemoveListener(startGenerateStar);

        base.OnUnRegister();
    }


    void startGenerateStar(int count, int value)
    {
        StartCoroutine(GenerateArrayStar(count, value));
    }

    public IEnumerator ShowStarFlyWithPos(int count,int value,Vector3 pos){

		// Equal shares when value divides evenly. Otherwise count-1 coins split value and the last
		// takes the remainder: value 10, count 4 gives 3, 3, 3, 1.
		int[] valueArr = new int[count];
		if (value % count == 0) {
			for(int i = 0; i < count; i++){
				valueArr[i] = value/count;
			}
		}else{
			for(int i = 0; i < count-1; i++){
				valueArr[i] = value/(count-1);
			}
			valueArr[count-1] = value%(count-1);
		}

        for (int i = 0; i < count; i++)
        {
            GameObject star = (GameObject)GameObject.Instantiate(Resources.Load("Gold_Club", typeof(GameObject)));
			SetStarParent(star);
			Transform starIcon = star.transform.Find ("Gold");
            // Coins from the third onward are turned 180 degrees around y and flagged isLeft.
            if (i > 1)
            {
                starIcon.GetComponent<GameGoldMoveView>().isLeft = true;
                star.transform.localEulerAngles = new Vector3(0, 180f, 0);
                starIcon.localEulerAngles = new Vector3(0, 180f, 0);
            }
			starIcon.GetComponent<GameGoldMoveView>().value = valueArr[i];
            star.transform.position = pos;
            star.transform.localScale = Vector3.one;
            star.transform.SetAsLastSibling();
			starIcon.GetComponent<GameGoldMoveView>().FlyToTarget();

            // Spawns are staggered by 0.1 to 0.3 s.
            float time = UnityEngine.Random.Range(0.1f, 0.3f);
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Every coin gets the same value; callers pass an already divided share.
    /// </summary>
    IEnumerator GenerateStar(int count, int value)
    {
        float randomX = 0;

        for (int i = 0; i < count; i++)
        {
            GameObject star = (GameObject)GameObject.Instantiate(Resources.Load(starPerfabName, typeof(GameObject)));
			SetStarParent(star);
			Transform starIcon = star.transform.Find ("Gold");
            if (i > 1)
            {
                starIcon.GetComponent<GameGoldMoveView>().isLeft = true;
                star.transform.localEulerAngles = new Vector3(0, 180f, 0);
                starIcon.localEulerAngles = new Vector3(0, 180f, 0);
            }
			starIcon.GetComponent<GameGoldMoveView>().value = value;
            randomX = UnityEngine.Random.Range(starRange[i].x, starRange[i].y);
			
            star.transform.localPosition = new Vector3(randomX, y, 0f);
            star.transform.localScale = Vector3.one;
            star.transform.SetAsLastSibling();
			float time = UnityEngine.Random.Range(0.4f, 0.61f);
			stars[i] = star;
            yield return new WaitForSeconds(time);
        }
    }

    IEnumerator GenerateArrayStar(int count, int value)
    {

		// Checked before adding, so the signal that crosses 100 still spawns. For example, 90 then
		// 20 spawns and leaves 110, and the next signal is ignored.
		if (allValue >= 100)
			yield break;

		allValue += value;

		int[] valueArr = new int[count];
		// An even split goes to GenerateStar with value / count per coin.
		if (value % count == 0) {
			StartCoroutine (GenerateStar (count, value / count));
			yield break;
		}

		for(int i = 0; i < count-1; i ++)
		{
			valueArr[i] = value/(count-1);	 
		}
		valueArr [count - 1] = value % (count - 1);

        float randomX = 0;

        for (int i = 0; i < count; i++)
        {
            GameObject star = (GameObject)GameObject.Instantiate(Resources.Load(starPerfabName, typeof(GameObject)));
			SetStarParent(star);
			Transform starIcon = star.transform.Find ("Gold");
            if (i > 1)
            {
                starIcon.GetComponent<GameGoldMoveView>().isLeft = true;
                star.transform.localEulerAngles = new Vector3(0, 180f, 0);
                starIcon.localEulerAngles = new Vector3(0, 180f, 0);
            }
			starIcon.GetComponent<GameGoldMoveView>().value = valueArr[i];
            randomX = UnityEngine.Random.Range(starRange[i].x, starRange[i].y);

            star.transform.localPosition = new Vector3(randomX, y, 0f);
            star.transform.localScale = Vector3.one;
            star.transform.SetAsLastSibling();
			float time = UnityEngine.Random.Range(0.4f, 0.61f);
			stars[i] = star;
			yield return new WaitForSeconds(time);
			// Plays the sound on the coin just spawned, after its delay.
			TallenorAudio.PlayOnTarget (star, TallenorAudioID.Button_Click_05);
        }
    }

    /// <summary>
    /// Uses the serialized parent when set, otherwise finds ParentGameObjectName in the scene.
    /// </summary>
    void SetStarParent(GameObject pStar)
    {
        if(m_ParentTransform == null)
        {
			pStar.transform.SetParent(GameObject.Find(ParentGameObjectName).transform);
        }
        else
        {
            pStar.transform.SetParent(m_ParentTransform);
        }
    }



	public string starPerfabName = "Gold";
	public string ParentGameObjectName = "Anchor_Bottom";
}
