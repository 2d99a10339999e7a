using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Debug-store confirm popup in front of a purchase. A purchase is never skipped here: its one
    /// button answers "not skipped", which sends the caller on to the normal purchase flow, and
    /// closes the popup.
    /// </summary>
    public class GameDebugSkipRVPopup : MonoBehaviour
    {
        public event Action<bool> onButtonClicked;

        [SerializeField]
        private Button m_ContinueButton;

        private void Start()
        {
            if (m_ContinueButton != null)
            {
                m_ContinueButton.onClick.AddListener(OnContinueClick);
            }
        }

        private void OnContinueClick()
        {
            if (onButtonClicked != null)
            {
                onButtonClicked(false);
            }
            Destroy(gameObject);
        }
    }
}
