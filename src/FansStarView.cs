/*
 * Unity component holding a fan count and a replaceable animation callback.
 */
using System;

using Att;

using UnityEngine;
using UnityEngine.UI;

public class FansStarView : MonoBehaviour
{ 
    public int selfFans = 0;
    /// <summary>
    /// Starts as a no-op, so invoking it unassigned does nothing.
    /// </summary>
    public Action<FansStarView> MoveAnim = (t) => { };
}
