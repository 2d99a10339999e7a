/*
 * Base for tab-like buttons where one button is selected at a time. Clicking swaps the normal and
 * selected visuals, stores the button in a static field and calls the SelectAction hook for
 * subclasses. Each button also registers in a static list for its Group. Destroyed entries are
 * pruned from these lists when a new button wakes and when a button unregisters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    public class CategoryButtonBase : TallenorUINormalButton
    {
        [SerializeField]
        private int Group;

        [SerializeField]
        private bool defaultSelect = false;

        [SerializeField]
        private GameObject normalState;

        [SerializeField]
        private GameObject selectState;

        private static Dictionary<int, List<CategoryButtonBase>> CategoryButtonsContainer;

        /// <summary>
        /// Shared by every group, so selecting any button clears the last selected one even if its
        /// Group differs.
        /// </summary>
        private static CategoryButtonBase curSelectButton;

        protected override void Awake()
        {
            base.Awake();
            if (CategoryButtonsContainer == null)
            {
                CategoryButtonsContainer = new Dictionary<int, List<CategoryButtonBase>>();
            }
            else
            {
                CheckContainer();
            }
        }

        static private void CheckContainer()
        {
            foreach (List<CategoryButtonBase> buttonList in CategoryButtonsContainer.Values)
            {
                // Walks backward so a removal doesn't shift entries not yet checked; destroyed
                // buttons compare equal to null.
                for (int i = buttonList.Count - 1; i >= 0; i--)
                {
                    if (buttonList[i] == null)
                        buttonList.Remove(buttonList[i]);
                }
            }
        }

        protected override void OnUnRegister()
        {
            CheckContainer();
            base.OnUnRegister();
        }

        void addButton()
        {
            if (!CategoryButtonsContainer.ContainsKey(Group))
            {
                CategoryButtonsContainer.Add(Group, new List<CategoryButtonBase>());
            }
            List<CategoryButtonBase> buttons = CategoryButtonsContainer[Group];
            buttons.Add(this);
        }
        protected override void Start()
        {
            base.Start();
            addButton();
            // A default-selected button makes itself current at Start and runs SelectAction, just
            // as a click would.
            if (defaultSelect)
            {
                SetSelect(true);
                curSelectButton = this;
                SelectAction();
            }
        }

        protected override bool IsTouchEnabled
        {
            get
            {
                // The current selection ignores touches, so tapping it again neither re-runs
                // SelectAction nor unselects it.
                if (curSelectButton != null && curSelectButton == this)
                {
                    return false;
                }
                return base.IsTouchEnabled;
            }
        }
        protected override void OnClick()
        {
            base.OnClick();
            if (curSelectButton != null)
            {
                curSelectButton.SetSelect(false);
            }

            SetSelect(true);
            curSelectButton = this;
            SelectAction();
        }

        public virtual void SetSelect(bool isSelect)
        {
            normalState.SetActive(!isSelect);
            selectState.SetActive(isSelect);
        }

        protected virtual void SelectAction()
        {
        }
    }
}
