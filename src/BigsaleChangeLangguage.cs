/*
 * Sets this object's Text to a fixed Chinese sale label at start when the plugin language is
 * Simplified or Traditional Chinese.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class BigsaleChangeLangguage : MonoBehaviour  {
    void Start () {
        TallenorLanguage lang = TallenorMainController.PluginManager.Language;

        if(lang == TallenorLanguage.ChineseSimplified || lang == TallenorLanguage.ChineseTraditional){
            Text Text = gameObject.GetComponent <Text> ();
            Text.text = "5 折";
        }
	}
}
