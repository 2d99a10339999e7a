/*
 * Signal carrying the outfit data of a tapped club dress button.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace Game
{
    public class GameClubItemBtnClickSignal : Signal<GameClubDressItemData>
    {
    }
}
