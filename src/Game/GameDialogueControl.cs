using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Runs the dialogues of the "GameDialogueData" data file, listed in the order of their ids; the
    /// record model keeps the last story dialogue played. At a trigger, the next story dialogue plays
    /// when it belongs to that scene and trigger: the scene brings its characters in, each text shows
    /// in the story dialog on its speaker's side and waits for its button, the scene takes its
    /// characters out, and the dialogue becomes the last one played. Club dialogues have no trigger
    /// and play by id (ShowDialogueNormal).
    /// </summary>
    public class GameDialogueControl
    {
        private const string DataPath = "GameDialogueData";

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        public bool m_IsTalking;

        private List<StoryDialogue> m_Dialogues;

        /// <summary>
        /// Whether the last dialogue played offers a second, random dance class.
        /// </summary>
        public bool IsRandomDanceType
        {
            get
            {
                StoryDialogue tDialogue = Find(recordStateModel.CurDialogueID);
                return tDialogue != null && tDialogue.m_IsRandomDanceType;
            }
        }

        public IEnumerator CheckDialogue(GameGenericSceneBase pScene, TallenorSceneID pSceneID, DialogueTriggerType pTrigger)
        {
            StoryDialogue tNext = Dialogues.Find(d => d.m_TriggerType != null && d.m_DialogueID > recordStateModel.CurDialogueID);
            if (tNext == null || tNext.m_SceneID != pSceneID.ToString() || tNext.m_TriggerType != pTrigger.ToString())
            {
                yield break;
            }
            yield return pScene.StartCoroutine(pScene.ShowCharacterEnterScene(tNext.m_DialogueID));
            yield return TallenorStoryDialogManager.Instance.StartCoroutine(PlayTexts(tNext));
            recordStateModel.CurDialogueID = tNext.m_DialogueID;
            yield return pScene.StartCoroutine(pScene.HideCharacterEnterScene(tNext.m_DialogueID));
        }

        public IEnumerator ShowDialogueNormal(DialogueID pDialogueID)
        {
            StoryDialogue tDialogue = Find(pDialogueID);
            if (tDialogue == null)
            {
                Debug.Log("[Dialogue] no dialogue " + pDialogueID);
                yield break;
            }
            yield return TallenorStoryDialogManager.Instance.StartCoroutine(PlayTexts(tDialogue));
        }

        private IEnumerator PlayTexts(StoryDialogue pDialogue)
        {
            m_IsTalking = true;
            foreach (GameDialogueText tText in pDialogue.m_Texts)
            {
                CharacterID tSpeaker = tText.m_CharacterDialogueID;
                string[] tTexts = { tText.m_Text };
                TallenorStoryDialogDataModel tModel = pDialogue.GetDialogueCharacter(tSpeaker).m_IsLeft
                    ? TallenorStoryDialogDB.GeneralLeft(tSpeaker.ToString(), tTexts)
                    : TallenorStoryDialogDB.GeneralRight(tSpeaker.ToString(), tTexts);
                tModel.name = gameGlobalData.GetPlayerName(tSpeaker);
                tModel.autoClose = false;
                yield return TallenorStoryDialogManager.Instance.StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tModel));
            }
            m_IsTalking = false;
        }

        private StoryDialogue Find(DialogueID pID)
        {
            return Dialogues.Find(d => d.m_DialogueID == pID);
        }

        private List<StoryDialogue> Dialogues
        {
            get
            {
                if (m_Dialogues == null)
                {
                    ImportByName<DialogueID>();
                    ImportByName<DialogueType>();
                    ImportByName<CharacterID>();
                    m_Dialogues = JsonMapper.ToObject<List<StoryDialogue>>(Resources.Load<TextAsset>(DataPath).text);
                }
                return m_Dialogues;
            }
        }

        /// <summary>The data file names enum values.</summary>
        private static void ImportByName<T>()
        {
            JsonMapper.RegisterImporter<string, T>(pName => (T)Enum.Parse(typeof(T), pName));
        }

        /// <summary>
        /// A dialogue of the data file with what GameDialogue does not hold: the scene and trigger it
        /// plays at (none for a club dialogue), its texts in order, and whether it offers a second,
        /// random dance class.
        /// </summary>
        private class StoryDialogue : GameDialogue
        {
            public string m_SceneID;
            public string m_TriggerType;
            public List<GameDialogueText> m_Texts;
            public bool m_IsRandomDanceType;
        }
    }
}
