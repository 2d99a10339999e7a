/*
 * Shows a looping hand-gesture hint that moves from the item list toward the face area matching
 * the chosen makeup category, using a MakeupGestureMove to draw it. A category button click sets
 * the gesture's target and restarts it, and the gesture waits five seconds before it first
 * appears. A finger touching the scene stops the gesture and hides the hand. Lifting the finger
 * restarts the gesture and, three seconds later, moves the hand onto the item button closest to
 * this object by height. The handlers share the gesture component, and AddListeners and
 * RemoveListeners attach and detach them as a pair.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

namespace Game
{
    public class MakeupGestureManager : GameView
    {
        [SerializeField] private MakeupGestureMove makeupGestureMove;
        [SerializeField] private Transform m_EyeBrowPos;
        [SerializeField] private Transform m_EyePos;
        [SerializeField] private Transform m_LipPos;
        [SerializeField] private Transform m_CheekPos;
        [SerializeField] private Transform m_PaintPos;

        /// <summary>
        /// Written on each category click. m_ToPos keeps the target chosen then, so a finger-up
        /// restart aims at the same face area.
        /// </summary>
        private ZenmeNia.TallenorMakeupCategory category;
        /// <summary>
        /// Refreshed from the parent GameMakeupUIControl on every InitStartPosition call, so
        /// buttons added or removed in between are taken into account.
        /// </summary>
        private List<MakeupItemButton> itemDataList;

        #region Inject Dependency

        [Inject]
        public ZenmeNia.DownEventSignal m_DownSingal
        {
            get;
            set;
        }
        [Inject]
        public ZenmeNia.UpEventSignal m_UpEventSingal
        {
            get;
            set;
        }
        [Inject]
        public MakeupCategoryClickSignal m_CategoryBtnClickSignal
        {
            get;
            set;
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            m_CategoryBtnClickSignal.AddListener(getMakeupCategoryButton);
            m_DownSingal.AddListener(OnSceneDown);
            m_UpEventSingal.AddListener(OnSceneUP);
        }
        /// <summary>
        /// Must mirror AddListeners exactly, or a detached view would still react to clicks and
        /// touches.
        /// </summary>
        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            m_CategoryBtnClickSignal.RemoveListener(getMakeupCategoryButton);
            m_DownSingal.RemoveListener(OnSceneDown);
            m_UpEventSingal.RemoveListener(OnSceneUP);
        }

        #endregion

        /// <summary>
        /// m_ToPos is set before StartGesture so the first tween of the new coroutine goes to the
        /// new category's area. Passing true delays the first frame by 5 seconds.
        /// </summary>
        private void getMakeupCategoryButton(MakeupCategoryButton pButton)
        {
            category = pButton.CategoryData.Category;
            InitTargetPosition(category);
            makeupGestureMove.StartGesture(true);
        }

        /// <summary>
        /// Ends the sprite cycle and any tween, hides the hand and returns it to the origin
        /// recorded by the gesture loop.
        /// </summary>
        private void OnSceneDown(FingerDownEvent downEvent)
        {
            makeupGestureMove.stop();
        }

        private void OnSceneUP(FingerUpEvent downEvent)
        {
            // Each finger-up starts its own StartKeepTime coroutine; earlier ones are not stopped
            // here.
            StartCoroutine(StartKeepTime());
        }

        /// <summary>
        /// The 3-second wait is shorter than the gesture's 5-second start delay, so the hand is
        /// moved onto the button before PlayAnimation records its origin. The loop then starts
        /// from, and returns to, that button.
        /// </summary>
        IEnumerator StartKeepTime()
        {
            makeupGestureMove.StartGesture(true);
            yield return new WaitForSeconds(3f);
            makeupGestureMove.transform.position = InitStartPosition().position;
        }

        private void InitTargetPosition(ZenmeNia.TallenorMakeupCategory _category)
        {
            Debug.LogError(_category.ToString());
            // Five anchors cover the categories: all four eye categories share m_EyePos and both
            // lip categories share m_LipPos. A category with no case leaves m_ToPos as it was.
            switch (_category)
            {
                case ZenmeNia.TallenorMakeupCategory.Eyebrow:
                    makeupGestureMove.m_ToPos = m_EyeBrowPos.position;
                    break;
                case ZenmeNia.TallenorMakeupCategory.Eyecolor:
                case ZenmeNia.TallenorMakeupCategory.Eyelash:
                case ZenmeNia.TallenorMakeupCategory.Eyeline:
                case ZenmeNia.TallenorMakeupCategory.Eyeshadow:
                    makeupGestureMove.m_ToPos = m_EyePos.position;
                    break;
                case ZenmeNia.TallenorMakeupCategory.Cheek:
                    Debug.LogError("cheek");
                    makeupGestureMove.m_ToPos = m_CheekPos.position;
                    break;
                case ZenmeNia.TallenorMakeupCategory.Lipgloss:
                case ZenmeNia.TallenorMakeupCategory.Lipstick:
                    Debug.LogError("lip");
                    makeupGestureMove.m_ToPos = m_LipPos.position;
                    break;
                case ZenmeNia.TallenorMakeupCategory.Painting:
                    makeupGestureMove.m_ToPos = m_PaintPos.position;
                    break;
            }
        }

        /// <summary>
        /// Uses the same nearest-by-Y rule as MakeupGuideControl, measured from this object. An
        /// empty list returns null.
        /// </summary>
        private Transform InitStartPosition()
        {
            // Only the Y distance counts; X and Z are ignored. Example: with this object at y=2
            // and buttons at y=1.5 and y=3, the distances are 0.5 and 1, so the first button wins.
            // Ties keep the earlier button because the test is a strict less-than, and distances
            // of 1000000 or more are never picked.
            itemDataList = GetComponentInParent<GameMakeupUIControl>().ButtonList;
            float minDistance = 1000000;
            Transform nearestPos = null;
            foreach (MakeupItemButton tempitemDataList in itemDataList)
            {
                var tempDis = Mathf.Abs(transform.position.y -
                                        tempitemDataList.transform.position.y);
                if (tempDis < minDistance)
                {
                    minDistance = tempDis;
                    nearestPos = tempitemDataList.transform;
                }
            }

            return nearestPos;
        }
    }
}
