/*
 * Plain data holders for a dialogue: its id, purpose, type, background and a list of per-character
 * settings, plus a lookup of one character's settings by id, and a line of text tied to a speaker
 * id and animation data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace Game
{
    public class GameDialogue
    {
        public DialogueID m_DialogueID;
        public string m_Purpose;
        public DialogueType m_DialogueType;
        public string m_BG;
        public List<GameCharacterDialogueData> m_DialogueCharacters;

        /// <summary>
        /// Scans the list in order and returns the first entry with a matching id; when none
        /// matches it logs an error and returns null, so callers must handle null.
        /// </summary>
        public GameCharacterDialogueData GetDialogueCharacter(CharacterID ID)
        {
            for(int a=0; a< m_DialogueCharacters.Count; a++)
            {
                if (m_DialogueCharacters[a].m_CharacterID == ID)
                {
                    return m_DialogueCharacters[a];
                }
            }
            Debug.LogError(string.Format("{0} not have {1} data !!!", m_DialogueID, ID));
            return null;
        }
    }

    public class GameDialogueText
    {
        public CharacterID m_CharacterDialogueID;
        public string m_Text;
        public CCAnimationData m_AniData;

    }


    public class GameCharacterDialogueData
    {
        public bool m_IsUseDialogueCharacter;
        public bool m_IsUseLandscape;
        /// <summary>
        /// Starts as true, so it stays true unless other data sets it.
        /// </summary>
        public bool m_IsLeft = true;
        public CharacterID m_CharacterID;
        public Vector3 m_DialoguePos;
        public string m_AnimatorController;
        public string m_StandAniName;
    }
}
