namespace Game
{
    /// <summary>
    /// Moments at which a scene asks whether a story dialogue is due.
    /// </summary>
    public enum DialogueTriggerType
    {
        TriggerType_SceneEnter,
        TriggerType_IntroPart2,
        TriggerType_ChangeNamePopClose,
        TriggerType_ReceivingMission,
        TriggerType_ChooseClass,
        TriggerType_SchedulePopClose,
        TriggerType_DesignDance,
        TriggerType_SelectAnotherPlayer,
    }
}
