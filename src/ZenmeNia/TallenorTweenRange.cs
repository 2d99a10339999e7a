using System;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>The two ends of a tween.</summary>
	[Serializable]
	public class TallenorTweenRange
	{
		public Vector3 From;
		public Vector3 To;
	}
}
