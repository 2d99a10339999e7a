/*
 * Plain data holders: an NPC's name and portrait path, and a top-dancers roster with its top and
 * bottom grade bounds.
 */
using System.Collections.Generic;

namespace Game
{
    public class GameGradeNPC
    {
        public string name;
        public string portartPath;
    }

    public class GameTopDance
    {
        public List<string> m_Names;
        public List<string> m_Avatar;
        public int m_TopGrade;
        public int m_BottomGrade;
    }
}
