/*
 * A GameView whose only method, SetBGSize, does nothing.
 */
using UnityEngine;
using TabTale;

namespace Game
{
	public class GamePopupBGItemView : GameView 
	{

		public void SetBGSize()
		{
			
		}
	}
}
