/*
 * Plain holder for a scene-finished flag and a list of strings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class MakeupGlobalData
    {
        public bool sceneFinished;
        public List<string> newItemsUsedList = new List<string>();
    }
}
