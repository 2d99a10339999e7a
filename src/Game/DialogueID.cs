namespace Game
{
    /// <summary>
    /// Story dialogues. The record model saves the value as an int, so each id keeps its number;
    /// the club dialogues C1..C9 are numbered from 1001.
    /// </summary>
    public enum DialogueID
    {
        None = 0,
        DialogueID_7 = 7,
        DialogueID_9 = 9,
        DialogueID_13 = 13,
        DialogueID_18 = 18,
        DialogueID_28 = 28,
        DialogueID_35 = 35,
        DialogueID_42 = 42,
        DialogueID_46 = 46,
        DialogueID_54 = 54,
        DialogueID_60 = 60,
        DialogueID_66 = 66,
        DialogueID_71 = 71,
        DialogueID_75 = 75,
        DialogueID_79 = 79,
        DialogueID_85 = 85,
        DialogueID_93 = 93,
        DialogueID_98 = 98,
        DialogueID_104 = 104,
        DialogueID_C1 = 1001,
        DialogueID_C2 = 1002,
        DialogueID_C3 = 1003,
        DialogueID_C4 = 1004,
        DialogueID_C5 = 1005,
        DialogueID_C6 = 1006,
        DialogueID_C7 = 1007,
        DialogueID_C8 = 1008,
        DialogueID_C9 = 1009,
    }
}
