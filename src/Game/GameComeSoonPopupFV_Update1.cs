/*
 * Shows an end-of-update popup whose message depends on the age stored under ageGateAgeKey.
 * Players aged 13 or over also get an email field and send button, and everyone else gets neither.
 * Analytics events go through GameFlurry.DeltaDNA_endGamePopUp with the field's current text:
 * "opened" once the show finishes, then "send_email" or "closed" on close. The "EmailSend" button
 * sets m_IsSendEmail before closing, so the close handler can tell which event to report.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using Stratus;

namespace Game
{
    public class GameComeSoonPopupFV_Update1 : TallenorGenericPopupBase
    {
        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        const string ageGateAgeKey = "GameAgeGateAgeKey" ;

        [SerializeField] private Text m_DialogueContent;
        [SerializeField] private GameObject m_SendEmail;
        [SerializeField] private InputField m_InputField;
        /// <summary>
        /// Set only by the "EmailSend" button and read in CloseBtnClick to choose the event name.
        /// </summary>
        private bool m_IsSendEmail;

        protected override void Init()
        {
            base.Init();
            // A missing key yields -1, which always falls into the under-13 branch.
            int age = recordStateModel.HasKey(ageGateAgeKey)? recordStateModel.GetInt(ageGateAgeKey) : -1;
            // The boundary is inclusive: age 13 gets the email field, age 12 does not.
            if (age >= 13)
            {
                m_DialogueContent.text = GameLocalization.Get("txt_fv_update1_up13");
                m_SendEmail.SetActive(true);
                m_InputField.text = "Email@email.com";
                // Dims the Text on the input field's object to alpha 70/255 (about 0.27).
                m_InputField.GetComponent<Text>().color = new Color(1, 1, 1, 70.0f / 255.0f);
            }
            else
            {
                m_DialogueContent.text = GameLocalization.Get("txt_fv_update1_down13");
                m_SendEmail.SetActive(false);
            }
        }

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            GameFlurry.DeltaDNA_endGamePopUp(m_InputField.text, "opened");

        }

        protected override void OnButtonClickWithButtonName(string buttonName)
        {
            switch (buttonName)
            {
                case "EmailSend":
                    {
                        // Must be set before CloseBtnClick, because that override reads the flag
                        // to pick "send_email".
                        m_IsSendEmail = true;
                        CloseBtnClick();
                    }
                    break;
                default:
                    {
                        base.OnButtonClickWithButtonName(buttonName);

                    }
                    break;
            }
        }

        protected override void CloseBtnClick()
        {
            // The base close runs first, and the analytics event is logged afterwards.
            base.CloseBtnClick();
            if (m_IsSendEmail)
            {
                GameFlurry.DeltaDNA_endGamePopUp(m_InputField.text, "send_email");
            }
            else
            {
                GameFlurry.DeltaDNA_endGamePopUp(m_InputField.text, "closed");
            }

        }

        private void SendEmail()
        {
            EtceteraAndroid.showEmailComposer("support@studio.example", "Dance School Come Soon", m_InputField.text, false);
        }
    }
}
