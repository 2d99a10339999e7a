/*
 * Builds and manages the club's action buttons and opens and closes the club dress UI. Init fills
 * a random order of buttons, in which the first three entries are the visible slots and the rest
 * wait in line. Actions enable and disable only those slots. Hiding a full button removes it, and
 * ShowActionBtns then brings the next one into the slots.
 */
using ZenmeNia;
using System;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameClubUIControl : GameView
    {
        [Inject]
        public GameClubData clubData { get; set; }

        private GameClubActionButton[] m_ClubActionBtns;

        /// <summary>
        /// Random display order; entries from index 3 onward are queued and not yet shown.
        /// </summary>
        private List<GameClubActionButton> m_CanShowActionBtns; 

        public void Init(CharacterID id)
        {
            m_ClubActionBtns = gameObject.GetComponentsInChildren<GameClubActionButton>();
            m_CanShowActionBtns = new List<GameClubActionButton>();
            List<GameClubActionButton> canSelectButton = new List<GameClubActionButton>();
            for (int i = 0; i < m_ClubActionBtns.Length; i++)
            {
                m_ClubActionBtns[i].transform.localScale = Vector3.zero;
                // For one specific character id, flirt buttons are left out of the pool.
                if (id != CharacterID.Brittany || m_ClubActionBtns[i].ActionStatus != ClubActionStatus.Action_Flirt)
                {
                    canSelectButton.Add(m_ClubActionBtns[i]);
                }
            }
           
            while (canSelectButton.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, canSelectButton.Count);
                // Until GetActionButtonCount(id) buttons are picked, each random pick steps
                // forward cyclically until its status matches none already chosen. With a count of
                // 3, the first three entries therefore have distinct statuses.
                if(m_CanShowActionBtns.Count < clubData.GetActionButtonCount(id))
                {
                    bool type = false;
                    while(type == false)
                    {
                        type = true;
                        for(int j = 0; j < m_CanShowActionBtns.Count; j++)
                        {
                            if (m_CanShowActionBtns[j].ActionStatus == canSelectButton[index].ActionStatus)
                            {
                                index++;
                                if (index >= canSelectButton.Count)
                                {
                                    index = 0;
                                }
                                type = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // If every remaining button has the same status as the last pick, the search
                    // stops after one pass and keeps the current index.
                    int tries = 0;
                    while (tries < canSelectButton.Count && m_CanShowActionBtns[m_CanShowActionBtns.Count - 1].ActionStatus == canSelectButton[index].ActionStatus)
                    {
                        tries++;
                        index++;
                        if (index >= canSelectButton.Count)
                        {
                            index = 0;
                        }
                    }
                }
              
                // Each button is added once and taken out of the pool, so the loop ends with every
                // eligible button ordered.
                m_CanShowActionBtns.Add(canSelectButton[index]);
                canSelectButton.Remove(canSelectButton[index]);
            }
        }

        /// <summary>
        /// The first three entries are the visible slots. A newly shown third button should differ in
        /// status from the one just removed where possible, so lagging entries rotate to the end.
        /// </summary>
        public void ShowActionBtns(GameClubActionButton button = null)
        {
            // Index 2 is read unconditionally, so the list must hold at least three entries when
            // this runs.
            GameClubActionButton changeButton = m_CanShowActionBtns[2];
            if (button != null)
            {
                int tries = 0;
                while (tries < m_CanShowActionBtns.Count - 2 && button.ActionStatus == changeButton.ActionStatus)
                {
                    tries++;
                    m_CanShowActionBtns.Remove(changeButton);
                    m_CanShowActionBtns.Add(changeButton);
                    changeButton = m_CanShowActionBtns[2];
                }
            }
            for (int i = 0; i < m_CanShowActionBtns.Count; i++)
            {
                // Only visible slots still at zero scale are shown, so buttons already on screen
                // are not animated again.
                if(i < 3 && m_CanShowActionBtns[i].transform.localScale == Vector3.zero)
                {
                    m_CanShowActionBtns[i].Show();
                }
            }
        }

        /// <summary>
        /// Disables every visible slot except the given button; SetActionBtnEnable undoes this.
        /// </summary>
        public void SetActionBtnStatus(GameClubActionButton button)
        {
            for (int i = 0; i < m_CanShowActionBtns.Count; i++)
            {
                if (i < 3)
                {
                    if (button == m_CanShowActionBtns[i])
                    {
                        m_CanShowActionBtns[i].SetButtonEnable(true);
                    }
                    else
                    {
                        m_CanShowActionBtns[i].SetButtonEnable(false);
                    }
                }
            }
        }

        public void SetActionBtnEnable()
        {
            for (int i = 0; i < m_CanShowActionBtns.Count; i++)
            {
                if (i < 3)
                {
                    m_CanShowActionBtns[i].SetButtonEnable(true);
                }
            }
        }

        public void HideAllActionBtn()
        {
            for (int i = 0; i < m_CanShowActionBtns.Count; i++)
            {
                // Scaling to zero is also how ShowActionBtns recognises a hidden slot.
                m_CanShowActionBtns[i].transform.localScale = Vector3.zero;
            }
        }

        public void HideActionBtn(GameClubActionButton button)
        {
            button.Hide();
            // Removing the button shifts later entries forward, so the first queued button moves
            // into the third slot.
            m_CanShowActionBtns.Remove(button);
            ShowActionBtns(button);
        }

        private GameClubDressUIControl m_ClubDressUIControl;

        public void ShowClubDressUI()
        {
            // ShowClubDressUI must run before HideClubDressUI, which uses the instance stored
            // here.
            m_ClubDressUIControl = GameClubDressUIControl.Create(transform);
        }

        public IEnumerator HideClubDressUI()
        {
            yield return StartCoroutine(m_ClubDressUIControl.HideDressUI());
        }
    }
}
