using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The "VS" panel before a battle: the player's card (avatar, name, rank) comes first, then the
    /// rival's. Avatars are captured from the characters with the panel's avatar camera (and kept in
    /// the contest data for the saved video) or, when replaying a video, loaded from their files.
    /// </summary>
    public class GameDanceVSControl : MonoBehaviour
    {
        private const int AvatarSize = 190;
        private const float CardShowTime = 0.5f;

        [SerializeField]
        private Camera m_AvatarCamera;
        [SerializeField]
        private GameObject m_PlayerCard;
        [SerializeField]
        private GameObject m_BattlerCard;
        [SerializeField]
        private Image m_PlayerAvatar;
        [SerializeField]
        private Image m_BattlerAvatar;
        [SerializeField]
        private Text m_PlayerName;
        [SerializeField]
        private Text m_BattlerName;
        [SerializeField]
        private Text m_PlayerRank;
        [SerializeField]
        private Text m_BattlerRank;

        public void InitPlayerRank(int pRankIndex)
        {
            SetText(m_PlayerRank, RankText(pRankIndex));
        }

        public IEnumerator ShowVSFirstStep(string pName, int pRankIndex)
        {
            SetText(m_PlayerName, pName);
            SetText(m_PlayerRank, RankText(pRankIndex));
            if (m_BattlerCard != null)
            {
                m_BattlerCard.SetActive(false);
            }
            if (m_PlayerCard != null)
            {
                m_PlayerCard.SetActive(true);
            }
            yield return new WaitForSeconds(CardShowTime);
        }

        public void ShowVSSecondStep(string pName, int pRankIndex)
        {
            SetText(m_BattlerName, pName);
            SetText(m_BattlerRank, RankText(pRankIndex));
            if (m_BattlerCard != null)
            {
                m_BattlerCard.SetActive(true);
            }
        }

        /// <summary>
        /// Renders the character's face with the avatar camera and uses it as the player's or the
        /// rival's avatar.
        /// </summary>
        public IEnumerator TakeCharacterAvatarImage(TallenorRoleEntity pRole, bool pIsPlayer)
        {
            bool tWasActive = pRole.gameObject.activeSelf;
            pRole.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();

            Texture2D tAvatar = new Texture2D(AvatarSize, AvatarSize, TextureFormat.ARGB32, false);
            if (m_AvatarCamera != null)
            {
                RenderTexture tTarget = new RenderTexture(AvatarSize, AvatarSize, 24);
                m_AvatarCamera.targetTexture = tTarget;
                m_AvatarCamera.Render();
                RenderTexture.active = tTarget;
                tAvatar.ReadPixels(new Rect(0, 0, AvatarSize, AvatarSize), 0, 0);
                tAvatar.Apply();
                RenderTexture.active = null;
                m_AvatarCamera.targetTexture = null;
                Destroy(tTarget);
            }
            pRole.gameObject.SetActive(tWasActive);

            ContestData tContestData = TallenorRoot.GetInstance<ContestData>();
            if (tContestData != null)
            {
                if (pIsPlayer)
                {
                    tContestData.playerAvatarTex = tAvatar;
                }
                else
                {
                    tContestData.battlerAvatarTex = tAvatar;
                }
            }
            SetAvatar(pIsPlayer, tAvatar, new Vector2(AvatarSize, AvatarSize));
        }

        /// <summary>
        /// Loads a saved avatar image file as the player's or the rival's avatar; a file that can't
        /// be read leaves the avatar as it was.
        /// </summary>
        public IEnumerator ProcessDownloadImage(string pImagePath, bool pIsPlayer, Vector2 pSize)
        {
            using (WWW tRequest = new WWW("file://" + pImagePath))
            {
                yield return tRequest;
                if (!string.IsNullOrEmpty(tRequest.error))
                {
                    Debug.LogError(tRequest.error);
                    yield break;
                }
                SetAvatar(pIsPlayer, tRequest.textureNonReadable, pSize);
            }
        }

        private void SetAvatar(bool pIsPlayer, Texture2D pTexture, Vector2 pSize)
        {
            Image tImage = pIsPlayer ? m_PlayerAvatar : m_BattlerAvatar;
            if (tImage == null || pTexture == null)
            {
                return;
            }
            tImage.sprite = Sprite.Create(pTexture, new Rect(0, 0, pTexture.width, pTexture.height), Vector2.one * 0.5f);
            tImage.rectTransform.sizeDelta = pSize;
        }

        private static string RankText(int pRankIndex)
        {
            return "No." + (pRankIndex + 1);
        }

        private static void SetText(Text pText, string pValue)
        {
            if (pText != null)
            {
                pText.text = pValue;
            }
        }
    }
}
