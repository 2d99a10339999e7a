/*
 * Makes roses fall as a particle-like effect. While the effect is on, a new rose is spawned under
 * this transform every 0.1–0.5 s, and each rose flies along a random local spline from near the
 * origin, up in an arc and down to the floor. Stopping the effect only ends spawning, so roses
 * already in flight finish their path. All children are removed on unregister.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


namespace TabTale.Zenmenia
{
    public class ShowDropRoseView : GameView
    {
        public GameObject rosePrefab;
        public float factor = 100f;
        private Coroutine roseEffectCortine;
        private List<List<Vector3>> recordVecs;

        protected override void OnRegister()
        {
            base.OnRegister();
            // Created on register, so `CreateRose` relies on registration having happened first.
            recordVecs = new List<List<Vector3>>();
        }

        protected override void OnUnRegister()
        {
            transform.RemoveAllChildren();
            base.OnUnRegister();
        }

        public void ShowRoseEffectEvent()
        {
            // Guards against a second spawning loop while one is running.
            if (roseEffectCortine != null) return;
            roseEffectCortine = StartCoroutine(StartPlayRoseEffect());
        }

        public void HideRoseEffect()
        {
            if (roseEffectCortine != null) StopCoroutine(roseEffectCortine);
            roseEffectCortine = null;
        }

        IEnumerator StartPlayRoseEffect()
        {
            float pTime = 0;
            while (true)
            {
                // `pTime` starts at 0, so the first rose spawns at once; after that, the loop
                // checks once per frame and waits a random 0.1–0.5 s between roses.
                if (pTime < Time.time)
                {
                    pTime = Time.time + Random.Range(0.1f, 0.5f);
                    CreateRose();
                }
                yield return new WaitForEndOfFrame();
            }
        }

        void CreateRose()
        {
            GameObject pRoseObj = Instantiate(rosePrefab);
            pRoseObj.transform.SetParent(transform);
            pRoseObj.transform.LookAt(Vector3.up * Random.Range(1f, 1.8f));
            pRoseObj.transform.localEulerAngles = new Vector3(0, Random.Range(-180f, 180f), Random.Range(0, 180f));
            // The same x is used for every path point, so each rose flies within one vertical
            // plane.
            float x = Random.Range(-2f, 2f);
            Vector3 pStartVec = new Vector3(x, Random.Range(0f, 0.5f), Random.Range(-0.5f, 0.5f));
            Vector3 pEndVec = new Vector3(x, 0.01f, Random.Range(-7f, -4f));
            List<Vector3> pPath = new List<Vector3>();
            // The start and end are added twice because a LeanTween spline treats its first and
            // last points as control points, so the rose actually begins and ends on them.
            pPath.Add(pStartVec);
            pPath.Add(pStartVec);
            float radomY = Random.Range(1.5f, 2.2f);
            // The arc peaks at 1.5–2.2 in height, at 0.3 and 0.7 times the summed start and end z.
            // For example, a start z of 0.2 and an end z of -5 give -1.44 and -3.36.
            pPath.Add(new Vector3(x, radomY, (pStartVec.z + pEndVec.z) * 0.3f));
            pPath.Add(new Vector3(x, radomY, (pStartVec.z + pEndVec.z) * 0.7f));
            pPath.Add(pEndVec);
            pPath.Add(pEndVec);
            if (pPath.Count < 4)
            {
                return;
            }
            pRoseObj.transform.localPosition = pStartVec;
            recordVecs.Add(pPath);
            // The flight takes a random 1–2 s.
            LeanTween.moveSplineLocal(pRoseObj, pPath.ToArray(), Random.Range(1f, 2f));
        }
    }
}
