/*
 * One entry in the list of the player's videos: Create instantiates the item prefab under a parent
 * and binds it to a popup and an index into the model's list of saved video JSON, with index -1
 * showing an empty slot. The preview image is not loaded on creation; SetItemStatus(true) starts a
 * coroutine that reads the image file from persistent storage with WWW, and SetItemStatus(false)
 * drops the texture and shows the loading state again. Playing clears the new-video mark, writes
 * the updated JSON back to the model and asks the model to show the video full screen. Deleting
 * removes the entry from the model and has the popup update its items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using LitJson;

namespace Game
{
    public class GameMyVideoItemView : GameView
    {
        [Inject]
        public GameVideoRecordModel recordVideoModel { get; set; }
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        private const string MyVideoItemPrefabsPath = "VideoItemPrefab";

        private int m_Index;
        private string m_CurVideoJson;
        private GameMyVideoPopup m_VideoPopup;
        private static System.Action etm;

        public static GameMyVideoItemView Create(GameMyVideoPopup videoPopup, int index, Transform parent)
        {
            GameMyVideoItemView tVideoItemView = TallenorLoad.Instantiate<GameMyVideoItemView>(MyVideoItemPrefabsPath, parent, TallenorLoad.TransStayOption.Non);
            tVideoItemView.InitInfo(videoPopup, index);
            return tVideoItemView;
        }

        [SerializeField]
        private RawImage m_ContentImage;

        [SerializeField]
        private GameObject m_NewImage;

        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private GameObject m_DeleteBtn;

        [SerializeField]
        private GameObject m_PlayBtn;

        [SerializeField]
        private GameObject m_EmptyTxt;

        [SerializeField]
        private GameObject m_FansTxt;

        private GameVideoData recordVideoData;
        private Texture2D pPreViewTexture;
        private WWW imageWww;

        public GameObject loadingImage;
        private bool initPreviewTexutre = false;

        private void InitInfo(GameMyVideoPopup videoPopup, int index)
        {
            m_Index = index;
            m_VideoPopup = videoPopup;

            name = "Highlight NO." + m_Index.ToString();
            // Only non-negative indexes read JSON; -1 marks the empty slot handled in Init.
            if (m_Index >= 0)
            { 
                m_CurVideoJson = recordVideoModel.MyRecordVideoList[m_Index];
                recordVideoData = JsonMapper.ToObject<GameVideoData>(m_CurVideoJson);
            }
            Init();
        }

        private void Init()
        {
            if (m_Index == -1)
            {
                m_TitleText.text = GameLocalization.Get("txt_map_Empty");
                m_NewImage.SetActive(false);
                m_ContentImage.gameObject.SetActive(false);
                m_DeleteBtn.SetActive(false);
                m_EmptyTxt.SetActive(true);
                m_PlayBtn.SetActive(false);
                loadingImage.SetActive(false);
                m_FansTxt.SetActive(false);
            }
            else
            {
                m_EmptyTxt.SetActive(false);

                // The localized text must contain "XX", which is replaced by the 1-based index,
                // for example index 0 turns "Video XX" into "Video 1"; without it IndexOf returns
                // -1 and Insert throws.
                string tNameStr = GameLocalization.Get("XX");
                int tIndex = tNameStr.IndexOf("XX");
                tNameStr = tNameStr.Replace("XX", string.Empty);
                tNameStr = tNameStr.Insert(tIndex, (m_Index + 1).ToString());

                m_TitleText.text = tNameStr;                
                loadingImage.SetActive(true);
                m_PlayBtn.SetActive(false);
                m_FansTxt.GetComponentInChildren<Text>().text = recordVideoData.likeBase.GetFansNum().ToString();
                m_NewImage.SetActive(recordVideoData.m_NewVideo);
            }
        }

        IEnumerator InitPreviewTexture()
        {
            // With no image path the preview stays blank but the video can still be played.
            if (recordVideoData.m_VideoImagePath == string.Empty)
            {
                loadingImage.SetActive(false);
                m_PlayBtn.SetActive(true);
                yield break;
            }

            // Keeps SetItemStatus from starting a second load while this one is running.
            initPreviewTexutre = true;

            ReleaseTexture();

            // The file scheme makes WWW read the image from local storage.
            string previewTexturePath = "file://" + CCShot.GetTexturePersistentDataPath(recordVideoData.m_VideoImagePath);
            pPreViewTexture = null;

            imageWww = new WWW(previewTexturePath);
            yield return imageWww;

            // On a read error the preview stays empty, yet the play button is still shown.
            if (!string.IsNullOrEmpty(imageWww.error))
            {
                Debug.LogError(imageWww.error);
                pPreViewTexture = null;
            }
            else
            {
                pPreViewTexture = imageWww.texture;
            }

            m_ContentImage.texture = pPreViewTexture;

            loadingImage.SetActive(false);
            m_PlayBtn.SetActive(true);

            initPreviewTexutre = false;
        }

        public void DeleteVideo()
        {
            // The index is the entry's position in the model's list; the popup is then asked to
            // update its items.
            recordVideoModel.RemoveMyRankVideo(m_Index);
            m_VideoPopup.UpdateMyVideoItems();
        }
        private static bool isProcessVideo = false;
        public void PlayVideo()
        {
            if (isProcessVideo) return;
            // The flag is static, so after one PlayVideo call every item ignores further calls for
            // 0.4 seconds, stopping double taps from opening two players.
            isProcessVideo = true;
            LeanTween.delayedCall(0.4f, () => { isProcessVideo = false; });

            // cancel video new image mark
            if (recordVideoData.m_NewVideo)
            {
                recordVideoData.m_NewVideo = false;
                m_NewImage.SetActive(false);
                string tVideoJsonData = JsonMapper.ToJson(recordVideoData);
                recordVideoModel.MyRecordVideoList[m_Index] = tVideoJsonData;
                // Reassigned to itself so the property setter runs with the changed list.
                recordVideoModel.MyRecordVideoList = recordVideoModel.MyRecordVideoList;
            }

            // Passes the JSON read at init, not the version rewritten above.
            recordVideoModel.ShowVideoFullScreen(m_CurVideoJson);
        }

        protected override void OnUnRegister()
        {
            if (m_ContentImage != null)
            {
                m_ContentImage.texture = null;
                m_ContentImage = null;
            }
            if (pPreViewTexture != null)
            {
                // A texture loaded through WWW must be destroyed explicitly to free it.
                Destroy(pPreViewTexture);
                pPreViewTexture = null;
            }
            ReleaseTexture();

            base.OnUnRegister();
        }

        private void ReleaseTexture()
        {
            if (imageWww != null)
            {
                imageWww.Dispose();
                imageWww = null;

                Resources.UnloadUnusedAssets();
            }
        }

        public void SetItemStatus(bool pEnable)
        {
            if (pEnable)
            {
                // Loads only for a real entry that has no texture yet and no load running.
                if (m_Index != -1 && initPreviewTexutre == false && m_ContentImage.texture == null)
                {
                    StartCoroutine(InitPreviewTexture());
                }
            }
            else
            {
                // Clearing the texture returns the item to its loading state, and the null texture
                // lets a later enable load the preview again.
                if (m_ContentImage.texture != null)
                {
                    m_ContentImage.texture = null;
                    ReleaseTexture();

                    loadingImage.SetActive(true);
                    m_PlayBtn.SetActive(false);
                }
            }
        }
    }
}
