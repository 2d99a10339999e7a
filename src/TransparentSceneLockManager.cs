/*
 * Shows a popup that closes itself waitTime seconds (2 by default) after Start, using a coroutine
 * that waits and then calls ClosePopup.
 */
using UnityEngine;
using TabTale;
using Game;
using ZenmeNia;
using System.Collections;
using TabTale.Plugins.Ttpm;


public class TransparentSceneLockManager : TallenorGenericPopupBase
{
  public float waitTime = 2f;

  protected override void Start()
  {
    base.Start();
    StartCoroutine(CountTime());
  }

  private IEnumerator CountTime(){
    yield return new WaitForSeconds(waitTime);
    ClosePopup();
  }
}
