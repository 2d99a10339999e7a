/*
 * Shows the number of task records held by GameTaskStateModel as a badge. Start fetches the model
 * once and sets the badge. Update repeats the same check every frame, so the badge follows changes
 * to taskRecordList. With zero records the background is hidden and the old text is left as it
 * was.
 */
using System.Linq;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameTaskCountManage : MonoBehaviour
    {
        private GameTaskStateModel taskStateModel;
        [SerializeField] private Text m_TaskCount;
        [SerializeField] private GameObject m_TaskCountBG;

        // Start is called before the first frame update
        void Start()
        {
            taskStateModel = TallenorRoot.GetInstance<GameTaskStateModel>();
            int error = taskStateModel.taskRecordList.Count();
            if (error == 0)
            {
                m_TaskCountBG.SetActive(false);
            }
            else
            {
                m_TaskCount.text = error.ToString();
                m_TaskCountBG.SetActive(true);
            }
        }

        private void Update()
        {
            // Counted again every frame. For example, 3 records sets the text to "3" and shows the
            // background.
            int error = taskStateModel.taskRecordList.Count();
            if (error == 0)
            {
                m_TaskCountBG.SetActive(false);
            }
            else
            {
                m_TaskCount.text = error.ToString();
                m_TaskCountBG.SetActive(true);
            }
        }
    }
}
