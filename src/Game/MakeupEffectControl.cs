/*
 * Plays a per-category particle effect chosen by camera distance. Start collects the
 * MakeupEffectItem components under this object into Far and Near dictionaries keyed by category.
 * SetCameraState picks which dictionary Play reads, and Play starts the matching item if there is
 * one. Play needs Start to have run, since the dictionaries are created there.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class MakeupEffectControl : MonoBehaviour
    {
        /// <summary>
        /// Read by Play and set only through SetCameraState.
        /// </summary>
        private MakeupEffectState m_CameraState;
        private Dictionary<TallenorMakeupCategory, MakeupEffectItem> m_EffectDict_Far;
        private Dictionary<TallenorMakeupCategory, MakeupEffectItem> m_EffectDict_Near;

        private void Start()
        {
            this.m_EffectDict_Near = new Dictionary<ZenmeNia.TallenorMakeupCategory, MakeupEffectItem>();
            this.m_EffectDict_Far = new Dictionary<ZenmeNia.TallenorMakeupCategory, MakeupEffectItem>();
            // By default GetComponentsInChildren skips inactive objects and includes this object.
            // Two items with the same state and category make Add throw, and items in any other
            // state are ignored.
            MakeupEffectItem[] componentsInChildren = base.GetComponentsInChildren<MakeupEffectItem>();
            foreach (MakeupEffectItem item in componentsInChildren)
            {
                if (item.state == MakeupEffectState.Far)
                {
                    this.m_EffectDict_Far.Add(item.category, item);
                }
                else if (item.state == MakeupEffectState.Near)
                {
                    this.m_EffectDict_Near.Add(item.category, item);
                }
            }
        }

        /// <summary>
        /// A category with no effect for the current state does nothing.
        /// </summary>
        public void Play(TallenorMakeupCategory category)
        {
            if (this.m_CameraState == MakeupEffectState.Far)
            {
                if (this.m_EffectDict_Far.ContainsKey(category))
                {
                    this.m_EffectDict_Far[category].Play();
                }
            }
            else if (((this.m_CameraState == MakeupEffectState.Near) && this.m_EffectDict_Near.ContainsKey(category)))
            {
                this.m_EffectDict_Near[category].Play();
            }
        }

        public void SetCameraState(MakeupEffectState state)
        {
            this.m_CameraState = state;
        }
    }
}
