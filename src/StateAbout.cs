using UnityEngine;

//------------------------------------------------------------------------------
//	StateAbout
//		About screen: the menu opens it with Up and slides down to it; Down or Escape
//		slides back up to the menu
//------------------------------------------------------------------------------
public
class StateAbout : StateBackScreen<StateAbout>
{
	public StateAbout()
	{
		_State = GSM.GameState.About;
		_BackKey = KeyCode.DownArrow;
		_BackDir = GameView.AnimateDir.Up;
		_ReturnPos = new Vector3(0,-2,0);
	}
}
