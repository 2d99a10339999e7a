/*
 * Plain record of one outfit: its id, item names and lock type.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameClubDressItemData
    {
        public ClubDressItemID id;
        public List<string> m_Dress;
        public TallenorLockType m_LockType;
    }
}
