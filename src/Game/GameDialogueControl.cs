using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Runs the story dialogues. The story is the ordered list in the "GameDialogueData" data file;
    /// the record model keeps the last dialogue played. At a trigger, the next dialogue in the
    /// list plays when it belongs to that scene and trigger: the scene brings its characters in,
    /// each line shows in the story dialog (player on the right, others on the left), the scene
    /// takes its characters out, and the dialogue becomes the last one played. Club dialogues
    /// (ShowDialogueNormal) play by id outside the story order.
    /// </summary>
    public class GameDialogueControl
    {
        private const string DataPath = "GameDialogueData";

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        public bool m_IsTalking;

        private List<DialogueEntry> m_Story;

        /// <summary>
        /// Whether the last dialogue played offers a second, random dance class.
        /// </summary>
        public bool IsRandomDanceType
        {
            get
            {
                DialogueEntry tEntry = Find(recordStateModel.CurDialogueID.ToString());
                return tEntry != null && tEntry.randomDanceType;
            }
        }

        public IEnumerator CheckDialogue(GameGenericSceneBase pScene, TallenorSceneID pSceneID, DialogueTriggerType pTrigger)
        {
            DialogueEntry tNext = NextStoryEntry();
            if (tNext == null || tNext.scene != pSceneID.ToString() || tNext.trigger != pTrigger.ToString())
            {
                yield break;
            }
            DialogueID tID = (DialogueID)Enum.Parse(typeof(DialogueID), tNext.id);
            if (pScene != null)
            {
                yield return pScene.StartCoroutine(pScene.ShowCharacterEnterScene(tID));
            }
            yield return TallenorStoryDialogManager.Instance.StartCoroutine(PlayLines(tNext));
            recordStateModel.CurDialogueID = tID;
            if (pScene != null)
            {
                yield return pScene.StartCoroutine(pScene.HideCharacterEnterScene(tID));
            }
        }

        public IEnumerator ShowDialogueNormal(DialogueID pDialogueID)
        {
            DialogueEntry tEntry = Find(pDialogueID.ToString());
            if (tEntry == null)
            {
                Debug.Log("[Dialogue] no dialogue " + pDialogueID);
                yield break;
            }
            yield return TallenorStoryDialogManager.Instance.StartCoroutine(PlayLines(tEntry));
        }

        private IEnumerator PlayLines(DialogueEntry pEntry)
        {
            m_IsTalking = true;
            foreach (DialogueLine tLine in pEntry.lines)
            {
                CharacterID tCharacter = (CharacterID)Enum.Parse(typeof(CharacterID), tLine.character);
                string[] tTexts = { gameGlobalData.GetPlayerName(tCharacter) + ": " + GameLocalization.Get(tLine.text) };
                TallenorStoryDialogDataModel tModel = tCharacter == CharacterID.Player
                    ? TallenorStoryDialogDB.GeneralRight(tLine.character, tTexts)
                    : TallenorStoryDialogDB.GeneralLeft(tLine.character, tTexts);
                tModel.autoClose = false;
                yield return TallenorStoryDialogManager.Instance.StartCoroutine(TallenorStoryDialogManager.Instance.ShowDialog(tModel));
            }
            m_IsTalking = false;
        }

        private DialogueEntry NextStoryEntry()
        {
            List<DialogueEntry> tStory = Story;
            string tLast = recordStateModel.CurDialogueID.ToString();
            int tIndex = tStory.FindIndex(e => e.id == tLast);
            for (int i = tIndex + 1; i < tStory.Count; i++)
            {
                if (!tStory[i].club)
                {
                    return tStory[i];
                }
            }
            return null;
        }

        private DialogueEntry Find(string pID)
        {
            return Story.Find(e => e.id == pID);
        }

        private List<DialogueEntry> Story
        {
            get
            {
                if (m_Story == null)
                {
                    TextAsset tData = Resources.Load<TextAsset>(DataPath);
                    m_Story = tData != null && !string.IsNullOrEmpty(tData.text)
                        ? JsonMapper.ToObject<List<DialogueEntry>>(tData.text)
                        : new List<DialogueEntry>();
                }
                return m_Story;
            }
        }

        /// <summary>One dialogue of the data file.</summary>
        public class DialogueEntry
        {
            public string id;
            public string scene;
            public string trigger;
            public bool club;
            public bool randomDanceType;
            public List<DialogueLine> lines = new List<DialogueLine>();
        }

        /// <summary>One line: who speaks and the localization key of the text.</summary>
        public class DialogueLine
        {
            public string character;
            public string text;
        }
    }
}
