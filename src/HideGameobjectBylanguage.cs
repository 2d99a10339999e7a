/*
 * Deactivates its own GameObject on Start when the plugin manager reports Simplified or
 * Traditional Chinese as the language.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

public class HideGameobjectBylanguage : MonoBehaviour {

	// Use this for initialization
	void Start () {

        Text temp = GetComponent<Text>();
        Game.TallenorLanguage tlanguage = ZenmeNia.TallenorMainController.PluginManager.Language;
        if (tlanguage == Game.TallenorLanguage.ChineseSimplified ||
            tlanguage == Game.TallenorLanguage.ChineseTraditional)
        {
            this.gameObject.SetActive(false);
        }
	
	}
}
