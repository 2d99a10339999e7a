using System;
using System.Collections;
using UnityEngine;

public static class TallenorWait
{
	/// <summary>A coroutine that waits the seconds, then calls done.</summary>
	public static IEnumerator WaitForTime(float seconds, Action done)
	{
		yield return new WaitForSeconds(seconds);
		done();
	}
}
