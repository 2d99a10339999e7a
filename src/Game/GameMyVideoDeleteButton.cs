/*
 * A button that, when clicked, asks its linked video item to delete its video.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    public class GameMyVideoDeleteButton : TallenorUINormalButton
    {
        [SerializeField]
        private GameMyVideoItemView m_CurVideoItem;

        protected override void OnClick()
        {
            m_CurVideoItem.DeleteVideo();
        }
    }
}
