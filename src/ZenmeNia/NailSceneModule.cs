/*
 * Declares the parameterless signal NailHideStateGuideSingal and a scene module that binds it
 * after the base signals are set up and unbinds it after the base cleanup.
 */
using strange.extensions.signal.impl;
using UnityEngine.SceneManagement;

public class NailHideStateGuideSingal : Signal
{
    public NailHideStateGuideSingal()
    {

    }
}

namespace ZenmeNia
{
    public class NailSceneModule : TallenorSceneModuleBase
    {
        public NailSceneModule()
        {

        }

        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<NailHideStateGuideSingal> ();
        }

        protected override void CleanSignals()
        {
            base.CleanSignals();
            Unbind<NailHideStateGuideSingal> ();
        }
    }
}
