/*
 * Adjusts the UI Text on its own GameObject once at Start, but only when the plugin language is
 * Simplified or Traditional Chinese. In that case it swaps in the Chinese font, the font size, the
 * local position and the scale, as the serialized settings ask; for other languages nothing
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using ZenmeNiaM31;
using Game;

public class ChangeTitleFont : MonoBehaviour
{
    [SerializeField]
    private Font m_FontForChinese;

    [SerializeField]
    private bool m_NeedChangePos;

    [SerializeField]
    private bool m_NeedChangeScale;

    [SerializeField]
    private int m_FontSize = -1;

    [SerializeField]
    private Vector3 m_NewLocalPos = Vector3.zero;

    [SerializeField]
    private Vector3 m_NewScale = Vector3.zero;

    void Start()
    {
        Text txt = GetComponent<Text> ();
        TallenorLanguage lang = TallenorMainController.PluginManager.Language;
        if (lang == TallenorLanguage.ChineseSimplified || lang == TallenorLanguage.ChineseTraditional) {
            if (m_FontForChinese != null)
                txt.font = m_FontForChinese;
            // A size of -1, which is the default, means the Text keeps its existing size.
            if (m_FontSize != -1)
                txt.fontSize = m_FontSize;
            if (m_NeedChangePos)
                this.transform.localPosition = m_NewLocalPos;
            if (m_NeedChangeScale)
                this.transform.localScale = m_NewScale;
        }
    }
}
