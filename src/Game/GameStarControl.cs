/*
 * Spawns a star that flies from a start point to an end point, reports its score and destroys
 * itself. Create instantiates the prefab and stores the positions and score in static fields. The
 * new star's Start reads those fields to run ShowFly.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using System;
using ZenmeNia;

namespace Game
{
	public class GameStarControl : GameView 
	{
		public static Action<int> StarFlyFinished;
		public static float m_FlyTime = 0.5F;

		public static void Create(Transform parent, Vector3 startPos, Vector3 endPos, int score)
		{
			GameObject xTnsti = TallenorLoad.Instantiate ("Image_Star", parent, TallenorLoad.TransStayOption.Local);
			m_StartPos = startPos;
			m_EndPos = endPos;
			m_Score = score;
		}
		protected override void Start ()
		{
			base.Start ();
			StartCoroutine (ShowFly (m_StartPos, m_EndPos, m_Score));
		}

		private static Vector3 m_StartPos;
		private static Vector3 m_EndPos;
		private static int m_Score;
		/// <summary>
		/// Shows the fly.
		/// </summary>
		/// <returns>The fly.</returns>
		/// <param name="startPos">Start position.</param>
		/// <param name="endPos">End position.</param>
		public IEnumerator ShowFly(Vector3 startPos,Vector3 endPos, int score)
		{
			transform.position = startPos;
			LeanTween.move (gameObject, endPos, m_FlyTime).setEase (LeanTweenType.easeOutQuad);
			// The score is reported only after the flight time, so listeners react when the star
			// arrives.
			yield return new WaitForSeconds (m_FlyTime);
			if (StarFlyFinished != null) {
				StarFlyFinished.Invoke (score);
			}
			TallenorAudio.PlaySound (TallenorAudioID.Button_Click_07);
			Destroy (gameObject);
		}
	}

}
