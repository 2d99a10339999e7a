/*
 * Drives a character model's cut-scene animations: walking to a point, playing club, expression,
 * phone and message clips, and then falling back to the idle clip for that context. Animation
 * finds the CCCharacterAnimation on the child Animator the first time it is used. The phone and
 * message routines drive m_PhoneAnimation, the animator for the handheld phone, alongside the
 * character. The IEnumerator methods are coroutines, so a caller runs them with StartCoroutine.
 * Start can also spawn a ground shadow that tracks m_FollowTarget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using UnityEngine;

namespace Game
{
    public class GameCharacterControl : MonoBehaviour
    {
        public ZenmeNia.TallenorRoleShadow Shadow { get; private set; }
        [SerializeField]
        private bool m_EnableShadow;
        [SerializeField]
        private Transform m_FollowTarget;

        private CCCharacterAnimation m_CharacterAni;
        /// <summary>
        /// On first use the first Animator found in children gets a CCCharacterAnimation, fetched
        /// or added on that Animator's own object. The result is cached for later calls.
        /// </summary>
        public CCCharacterAnimation Animation
        {
            get
            {
                if (m_CharacterAni == null)
                {
                    Animator ani = gameObject.GetComponentInChildren<Animator>();
                    m_CharacterAni = ZenmeNia.TallenorLoad.GetOrAddComponent<CCCharacterAnimation>(ani.gameObject);
                }
                return m_CharacterAni;
            }
        }

        private void Start()
        {
            if (m_EnableShadow && m_FollowTarget!=null)
            {
                // The shadow is created only when it is enabled and a follow target is set. It is
                // parented to this transform, flattened to 7 by 1 by 7 and made to follow the
                // target instead of this object.
                Shadow = ZenmeNia.TallenorLoad.Instantiate<ZenmeNia.TallenorRoleShadow>("role/role_shadow", transform, ZenmeNia.TallenorLoad.TransStayOption.Local);
                Shadow.transform.localScale = new Vector3(7.0f, 1.0f, 7.0f);
                Shadow.FollowTarget = m_FollowTarget;
            }
        }

        public void SetClothEnable(bool enable)
        {
            Cloth[] cloths = gameObject.GetComponentsInChildren<Cloth>();
            foreach (Cloth c in cloths)
            {
                c.enabled = enable;
            }
        }


        /// <summary>
        /// Turns to face endPos over 0.2 s and waits for the turn, then plays walk while LeanTween
        /// moves the object. For example, a time of 2 gives a 2 s walk after the 0.2 s turn.
        /// </summary>
        public IEnumerator Walk(Vector3 endPos,float time)
        {
            Quaternion _Quaternion = Quaternion.LookRotation(endPos - transform.position);
            CCAction.RotateTo(gameObject,_Quaternion.eulerAngles,0.2f,LeanTweenType.linear);
            yield return new WaitForSeconds(0.2f);
            Animation.Play("walk");
            LeanTween.move(this.gameObject, endPos, time);
            yield return new WaitForSeconds(time);
            // Once the move ends, Cloth components are switched off and straight back on before
            // the idle clip starts.
            SetClothEnable(false);
            SetClothEnable(true);
            PlayStandby();
        }

        /// <summary>
        /// A null aniData ends at once and leaves the current clip playing; otherwise the club idle
        /// clip follows the awaited clip.
        /// </summary>
        public IEnumerator PlayClubActionAni(CCAnimationData aniData)
        {
            if (aniData == null)
            {
                yield break;
            }
            yield return StartCoroutine(Animation.StartPlay(aniData));
            PlayClubStandby();
        }

        public void PlayClubStandby()
        {
            Animation.Play("nightclub_standby");
        }

        public IEnumerator PlayExpressionAni(CCAnimationData aniData)
        {
            if (aniData == null)
            {
                yield break;
            }
            yield return StartCoroutine(Animation.StartPlay(aniData));
            PlayStandby();
        }

        public IEnumerator PlayPhoneExpressionAni(CCAnimationData aniData)
        {
            if (aniData == null)
            {
                // With no data one of three poses is picked. Random.Range with int bounds excludes
                // the upper bound, so the index is 0, 1 or 2.
                string[] rd = new string[] { "pose01", "pose02", "pose03" };
                string name = rd[UnityEngine.Random.Range(0, rd.Length)];
                // The phone clip is started but not awaited, so only the character clip's length
                // decides when PlayPhoneStand runs.
                if(m_PhoneAnimation!=null)
                      StartCoroutine(m_PhoneAnimation.StartPlay(name));
                yield return StartCoroutine(Animation.StartPlay(name));
            }
            else
            {
                if (m_PhoneAnimation != null)
                    StartCoroutine(m_PhoneAnimation.StartPlay(aniData));
                yield return StartCoroutine(Animation.StartPlay(aniData));
            }
            PlayPhoneStand();
        }

        public CCCharacterAnimation m_PhoneAnimation;

        /// <summary>
        /// m_PhoneAnimation is used without a null check here, so it must be assigned first. Cross
        /// fading is off on both animators during up and turns back on after the character clip
        /// ends.
        /// </summary>
        public IEnumerator PlayPickUpPhone()
        {
            Animation.SetCrossEnable(false);
            m_PhoneAnimation.SetCrossEnable(false);

            m_PhoneAnimation.Play("up");
            yield return StartCoroutine(Animation.StartPlay("up"));

            Animation.SetCrossEnable(true);
            m_PhoneAnimation.SetCrossEnable(true);
        }

        public IEnumerator PlayPutDownPhone()
        {
            m_PhoneAnimation.Play("down");
            yield return StartCoroutine(Animation.StartPlay("down"));
        }


        public void PlayPhoneStand()
        {
            if (m_PhoneAnimation != null)
                m_PhoneAnimation.Play("stand");
            Animation.Play("stand");
        }

        public void PlayStandby()
        {
            Animation.Play("TalkStandby");
        }

        public IEnumerator PlayMessageUp()
        {
            Animation.SetCrossEnable(false);
            m_PhoneAnimation.SetCrossEnable(false);

            m_PhoneAnimation.Play("up");
            yield return StartCoroutine(Animation.StartPlay("up"));

            Animation.SetCrossEnable(true);
            m_PhoneAnimation.SetCrossEnable(true);
        }

        public IEnumerator PlayMessageDown()
        {
            m_PhoneAnimation.Play("down");
            yield return StartCoroutine(Animation.StartPlay("down"));
        }

        public void PlayMessageStand()
        {
            if (m_PhoneAnimation != null)
                m_PhoneAnimation.Play("though");
            Animation.Play("though");
        }

        /// <summary>
        /// The send clip is used when aniData is null, and the message idle clip follows in either
        /// case.
        /// </summary>
        public IEnumerator PlayMessageExpressionAni(CCAnimationData aniData)
        {
            if (aniData == null)
            {
                if (m_PhoneAnimation != null)
                    StartCoroutine(m_PhoneAnimation.StartPlay("send"));
                yield return StartCoroutine(Animation.StartPlay("send"));
            }
            else
            {
                if (m_PhoneAnimation != null)
                    StartCoroutine(m_PhoneAnimation.StartPlay(aniData));
                yield return StartCoroutine(Animation.StartPlay(aniData));
            }
            PlayMessageStand();
        }
    }
}
