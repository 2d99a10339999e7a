/*
 * Adds an optional Inspector-set event to the base button click; it is invoked after the base
 * handling, and only when handleEvents is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZenmeNia;
using Game;

namespace Game
{
    public class GameUINormalButton : TallenorUINormalButton
    {
        public bool handleEvents;
        public UnityEvent targetEvent;
        protected override void OnClick()
        {
            base.OnClick();
            if (handleEvents)
            {
                targetEvent.Invoke();
            }
        }
    }
}
