using Game;

/// <summary>
/// One step of a task: enter, complete or earn stars in a scene (or meet a character).
/// isFull marks a step met but not yet shown as completed.
/// </summary>
public class TaskCheckLine
{
    public TaskType curTaskType;
    public TallenorSceneID sceneId;
    public CharacterID characterID;
    public int checkCount;
    public string textContent = string.Empty;
    public bool handleClick;
    public bool needTip;
    public bool isFull;
    public bool isCompleted;
}
